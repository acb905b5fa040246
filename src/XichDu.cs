/*
 * Drives one side of a pair of chain-hung platforms. After a two-second wait it slides out by
 * speedKhoiTaoDay to its starting length, then moves by speed only while one of its checkDayXichDu
 * triggers reports contact. A link is spawned at the starting height each time travel passes
 * another 0.7 units, and checkXichDu2 removes links and lowers i. When i reaches 0 or
 * DoDaiDayXichDu, both platforms' VanXichDu parts are released and the colliders are shut off.
 */
using UnityEngine;

public class XichDu : MonoBehaviour
{
	public GameObject DayXichDu;
	public int i;
	private float positionStringY;
	public Vector2 speed;
	public bool check;
	public Vector2 speedKhoiTaoDay;
	public int DoDaiDayXichDu;
	public int DoDaiDayBanDau;
	public VanXichDu vanXichDu1;
	public VanXichDu vanXichDu2;
	public checkDayXichDu checkdayxichdu1, checkdayxichdu2;
	public Vector2 speedDayKhiVaCham;
	public XichDu XichDuConLai;
	public MovingPlatforms movingplatforms;
	// Use this for initialization
	void Start()
	{
		i = 1;
		Invoke("StartXichDu", 2f);
		positionStringY = GetComponent<Transform>().position.y;

	}

	// Update is called once per frame
	void Update()
	{
		// Keeps the attached platform's speed in step with this chain every frame.
		movingplatforms.SpeedMovingPlatforms = speed;
		if (i < this.DoDaiDayXichDu)
		{
			// Link i appears once travel reaches 0.7*i, so the third link (i=3) comes at 2.1
			// units.
			if (Mathf.Abs(GetComponent<Transform>().position.y - positionStringY) >= (0.7f * i))
			{
				GameObject DayXich = Instantiate(DayXichDu);
				DayXich.transform.parent = this.gameObject.transform;
				DayXich.transform.position = new Vector2((GetComponent<Transform>().position.x), positionStringY);
				i++;
			}
		}

		// While i stays at a limit this runs every frame, so Delay is scheduled again on each one.
		if (i == 0 || i == this.DoDaiDayXichDu)
		{
			Invoke("Delay", 0.5f);

			checkdayxichdu1.GetComponent<BoxCollider2D>().enabled = false;
			checkdayxichdu2.GetComponent<BoxCollider2D>().enabled = false;
			vanXichDu1.check = true;
			vanXichDu2.check = true;
			speed = new Vector2(0, 0);

		}
		if (i <= this.DoDaiDayXichDu)
		{
			if (checkdayxichdu1.check == true || checkdayxichdu2.check == true)
			{
				transform.Translate(speed * Time.deltaTime);
			}
			else
				transform.Translate(Vector2.zero);
		}

		// The initial slide ends once travel passes 0.7*DoDaiDayBanDau (3 links gives 2.1 units),
		// and it is skipped entirely when DoDaiDayBanDau exceeds DoDaiDayXichDu.
		if (check && DoDaiDayBanDau <= DoDaiDayXichDu)
		{
			if (Mathf.Abs(GetComponent<Transform>().position.y - positionStringY) <= (0.7f * DoDaiDayBanDau))
			{
				transform.Translate(speedKhoiTaoDay * Time.deltaTime);
			}
			else check = false;
		}
		else check = false;

	}
	public void Delay()
	{
		GetComponent<BoxCollider2D>().enabled = false;
		XichDuConLai.GetComponent<BoxCollider2D>().enabled = false;
	}
	public void StartXichDu()
	{
		check = true;
	}
}
