/*
 * Catches a boss bomb tagged BomBoss in its trigger and answers with a delayed drop of new bombs
 * from spawn points fixed around this object at Start. OnTriggerEnter2D only raises check. Update
 * then picks one of four patterns from bo2attack.checkSide and bo2gun.checkTypeBom, schedules the
 * spawns with Invoke, and clears check and checkGunOnce. WaitForCheckGunOne sets checkGunOnce
 * again 4 s later, which is the cooldown between answers.
 */
using UnityEngine;
using System.Collections;

public class checkBomUp : MonoBehaviour {
    public GameObject SmallBom;
    public GameObject BigBom;

    public float PosSmallBomLeftX;
    public float PosSmallBomRightX;
    public float PosBigBomLeftX;
    public float PosBigBomRightX;

    private Vector2 positionStartSmallBomLeft1;
    private Vector2 positionStartSmallBomLeft2;
    private Vector2 positionStartSmallBomLeft3;
    private Vector2 positionStartBigBomLeft;

    private Vector2 PositionStartSmallBomRight1;
    private Vector2 PositionStartSmallBomRight2;
    private Vector2 PositionStartSmallBomRight3;
    private Vector2 positionStartBigBomRight;

    public float distanceBetweenSmallBom;
    public bool check;
    public BO2Attack bo2attack;
    public BO2Gun bo2gun;
    public bool checkGunOnce;

    // Use this for initialization
    void Start () {
        // Spawn points are 2 units below this object and offset from its x at Start, so moving the
        // object later leaves them where they were. Example: x = 10, y = 5, PosSmallBomLeftX = -3
        // and distanceBetweenSmallBom = 1 give (7, 3), (8, 3) and (9, 3).
        positionStartSmallBomLeft1 = new Vector2(PosSmallBomLeftX + transform.position.x, GetComponent<Transform>().position.y - 2f);
        positionStartSmallBomLeft2 = new Vector2(PosSmallBomLeftX + distanceBetweenSmallBom + transform.position.x, GetComponent<Transform>().position.y - 2f);
        positionStartSmallBomLeft3 = new Vector2(PosSmallBomLeftX + 2 * distanceBetweenSmallBom + transform.position.x, GetComponent<Transform>().position.y - 2f);
        PositionStartSmallBomRight1 = new Vector2(PosSmallBomRightX + transform.position.x, GetComponent<Transform>().position.y - 2f);
        PositionStartSmallBomRight2 = new Vector2(PosSmallBomRightX + distanceBetweenSmallBom + transform.position.x, GetComponent<Transform>().position.y - 2f);
        PositionStartSmallBomRight3 = new Vector2(PosSmallBomRightX + 2 * distanceBetweenSmallBom + transform.position.x, GetComponent<Transform>().position.y - 2f);
        positionStartBigBomLeft = new Vector2(PosBigBomLeftX + transform.position.x, GetComponent<Transform>().position.y - 2f);
        positionStartBigBomRight = new Vector2(PosBigBomRightX + transform.position.x, GetComponent<Transform>().position.y - 2f);
    }
	
	// Update is called once per frame
	void Update () {
        // The four conditions cover every pair of checkSide and checkTypeBom, and the one that
        // matches clears check, so only one pattern is scheduled per caught bomb.
        if(check && bo2attack.checkSide && bo2gun.checkTypeBom && checkGunOnce) {
            // The middle bomb falls first at 2.0 s, then the third at 2.2 s and the first at 2.4
            // s.
            Invoke("InstantiateSmallBom1L", 2.4f);
            Invoke("InstantiateSmallBom2L", 2f);
            Invoke("InstantiateSmallBom3L", 2.2f);
            check = false;
            checkGunOnce = false;
            StartCoroutine("WaitForCheckGunOne");
            StartCoroutine("WaitForIsTriggerTrue");

        }
        if (check && !bo2attack.checkSide && bo2gun.checkTypeBom && checkGunOnce){
            Invoke("InstantiateSmallBom1R", 2.4f);
            Invoke("InstantiateSmallBom2R", 2f);
            Invoke("InstantiateSmallBom3R", 2.2f);

            check = false;
            checkGunOnce = false;
            StartCoroutine("WaitForCheckGunOne");
            StartCoroutine("WaitForIsTriggerTrue");
        }
        if (check && bo2attack.checkSide && !bo2gun.checkTypeBom && checkGunOnce){
            // Two big bombs drop from the same point, 2 s apart.
            Invoke("InstaniateBigBomL", 1f);
            Invoke("InstaniateBigBomL", 3f);
            check = false;
            checkGunOnce = false;
            StartCoroutine("WaitForCheckGunOne");
            StartCoroutine("WaitForIsTriggerTrue");
        }
        if (check && !bo2attack.checkSide && !bo2gun.checkTypeBom && checkGunOnce){
            Invoke("InstaniateBigBomR", 1f);
            Invoke("InstaniateBigBomR", 3f);
            check = false;
            checkGunOnce = false;
            StartCoroutine("WaitForCheckGunOne");
            StartCoroutine("WaitForIsTriggerTrue");
        }
    }
    void OnTriggerEnter2D(Collider2D collider) {
        // While the cooldown runs, checkGunOnce is false, so an arriving bomb neither raises check
        // nor is destroyed.
        if(collider.tag == "BomBoss" && checkGunOnce) {
            check = true;
            Destroy(collider.gameObject);
        }
    }
    // Horizontal Left
    public void InstantiateSmallBom1L() {
        // The flag is set on the prefab before cloning so that the new instance starts with
        // BomBoss.check already true.
        SmallBom.GetComponent<BomBoss>().check = true;
        Instantiate(SmallBom, positionStartSmallBomLeft1, Quaternion.identity);
    }
    public void InstantiateSmallBom2L() {
        SmallBom.GetComponent<BomBoss>().check = true;
        Instantiate(SmallBom, positionStartSmallBomLeft2, Quaternion.identity);
    }
    public void InstantiateSmallBom3L(){
        SmallBom.GetComponent<BomBoss>().check = true;
        Instantiate(SmallBom, positionStartSmallBomLeft3, Quaternion.identity);
    }
    // Horizontal Right
    public void InstantiateSmallBom1R() {
        SmallBom.GetComponent<BomBoss>().check = true;
        Instantiate(SmallBom, PositionStartSmallBomRight1, Quaternion.identity);
    }
    public void InstantiateSmallBom2R() {
        SmallBom.GetComponent<BomBoss>().check = true;
        Instantiate(SmallBom, PositionStartSmallBomRight2, Quaternion.identity);
    }
    public void InstantiateSmallBom3R() {
        SmallBom.GetComponent<BomBoss>().check = true;
        Instantiate(SmallBom, PositionStartSmallBomRight3, Quaternion.identity);
    }
    public void InstaniateBigBomL() {
        BigBom.GetComponent<BomBoss>().check = true;
        Instantiate(BigBom, positionStartBigBomLeft, Quaternion.identity);
    }
    public void InstaniateBigBomR() {
        BigBom.GetComponent<BomBoss>().check = true;
        Instantiate(BigBom, positionStartBigBomRight, Quaternion.identity);
    }
    IEnumerator WaitForIsTriggerTrue() {
        yield return new WaitForSeconds(4);
    }
    IEnumerator WaitForCheckGunOne() {
        yield return new WaitForSeconds(4);
        checkGunOnce = true;
    }
}
