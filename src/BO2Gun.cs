using UnityEngine;

/// <summary>
/// Boss 2's gun: checkTypeBom is the kind of bomb volley. checkBomUp reads it when it catches a
/// bomb (true: three small bombs, false: two big ones), checkBomDown when that volley lands, the
/// other way round (false: small, true: big). So once checkBomUp has ordered a volley (its
/// checkGunOnce drops) the gun turns the flag over; the next volley is of the other kind.
/// </summary>
public class BO2Gun : MonoBehaviour {
    public bool checkTypeBom;
    public checkBomUp bomUp;
    private bool armed;

    void Update () {
        if (bomUp == null) return;
        if (bomUp.checkGunOnce) {
            armed = true;
        } else if (armed) {
            armed = false;
            checkTypeBom = !checkTypeBom;
        }
    }
}
