using UnityEngine;

/// <summary>
/// Boss 2's gun: whenever checkBomUp is ready (checkGunOnce) and its last bomb is gone, it fires a
/// copy of Bom upward from where it stands. checkTypeBom is the kind of bomb volley. checkBomUp
/// reads it when it catches a bomb (true: three small bombs, false: two big ones), checkBomDown
/// when that volley lands, the other way round (false: small, true: big). So once checkBomUp has
/// ordered a volley (its checkGunOnce drops) the gun turns the flag over, and checkBomDown counts
/// the landings of the new volley from zero; the next volley is of the other kind.
/// </summary>
public class BO2Gun : MonoBehaviour {
    public bool checkTypeBom;
    public checkBomUp bomUp;
    public checkBomDown bomDown;
    public GameObject Bom;
    private GameObject lastBom;
    private bool armed;

    void Update () {
        if (bomUp == null) return;
        if (bomUp.checkGunOnce) {
            armed = true;
            if (Bom != null && lastBom == null) {
                lastBom = Instantiate(Bom, transform.position, Quaternion.identity);
                lastBom.GetComponent<BomBoss>().check = false;
            }
        } else if (armed) {
            armed = false;
            checkTypeBom = !checkTypeBom;
            bomDown.i = 0;
        }
    }
}
