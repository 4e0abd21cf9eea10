/*
 * Grows body parts on a food object in stages. Start finds fifteen named children and hides all of
 * them except "Food A". Upgrade takes a key naming one group and moves that group one stage on,
 * from none to A, from A to B or from B to C. It sets a part to grow, a part to shrink or a part
 * to shrink after a delay. Update then animates those parts every frame until they reach size or
 * are hidden. Take hands on to survEP.TakeFood.
 */
using UnityEngine;

public class HouseSimple_ItFood : MonoBehaviour
{
    /// <summary>
    /// Each group has parts A, B and C, and at most one stage per group is expected to be active;
    /// any other combination makes Upgrade change nothing for that group.
    /// </summary>
    GameObject entrailsA;
    GameObject entrailsB;
    GameObject entrailsC;
    GameObject thornsA;
    GameObject thornsB;
    GameObject thornsC;
    GameObject OpeningActA;
    GameObject OpeningActB;
    GameObject OpeningActC;
    GameObject SoresA;
    GameObject SoresB;
    GameObject SoresC;
    GameObject FeetA;
    GameObject FeetB;
    GameObject FeetC;
    /// <summary>
    /// Part shrunk away only after tmdel has counted down; only the "openingact" group uses it.
    /// </summary>
    GameObject tmDelete;
    ParticleSystem waterBlack;
    Transform transformRemove;
    Transform transformAdd;
    /// <summary>
    /// Frame countdown for tmDelete, reset to 50 by every Upgrade call.
    /// </summary>
    int tmdel;
    public HouseSimple_Survival survEP;
    void Start()
    {
        // transform.Find searches direct children by name, so a renamed or missing child makes
        // .gameObject throw here.
        entrailsA = transform.Find("Gut A").gameObject;
        entrailsA.SetActive(false);
        entrailsB = transform.Find("Gut B").gameObject;
        entrailsB.SetActive(false);
        entrailsC = transform.Find("Gut C").gameObject;
        entrailsC.SetActive(false);
        thornsA = transform.Find("Thorns A").gameObject;
        thornsA.SetActive(false);
        thornsB = transform.Find("Thorns B").gameObject;
        thornsB.SetActive(false);
        thornsC = transform.Find("Thorns C").gameObject;
        thornsC.SetActive(false);
        // "Food A" is the only part left visible, so the "openingact" group starts at stage A, not
        // at none.
        OpeningActA = transform.Find("Food A").gameObject;
        OpeningActB = transform.Find("Food B").gameObject;
        OpeningActB.SetActive(false);
        OpeningActC = transform.Find("Food C").gameObject;
        OpeningActC.SetActive(false);
        SoresA = transform.Find("Sore A").gameObject;
        SoresA.SetActive(false);
        SoresB = transform.Find("Sore B").gameObject;
        SoresB.SetActive(false);
        SoresC = transform.Find("Sore C").gameObject;
        SoresC.SetActive(false);
        FeetA = transform.Find("Feet A").gameObject;
        FeetA.SetActive(false);
        FeetB = transform.Find("Feet B").gameObject;
        FeetB.SetActive(false);
        FeetC = transform.Find("Feet C").gameObject;
        FeetC.SetActive(false);
        waterBlack = transform.Find("BlackWater").gameObject.GetComponent<ParticleSystem>();

    }
    void Update()
    {
        if (transformRemove)
        {
            // Each frame removes 5% of the remaining scale. From 100, the part drops under 25 on
            // frame 28 (0.95^28 ≈ 0.238) and is hidden.
            transformRemove.localScale = Vector3.Lerp(transformRemove.localScale, Vector3.zero, 0.05f);

            if (transformRemove.localScale.x < 25)
            {
                transformRemove.gameObject.SetActive(false);
            }
        }
        if (transformAdd)
        {
            // transformAdd is never cleared, so the last grown part keeps easing toward 100 until
            // a later Upgrade replaces it.
            transformAdd.localScale = Vector3.Lerp(transformAdd.localScale, new Vector3(100, 100, 100), 0.1f);
            
        }
        // Update counts frames, so the 50-frame delay and the shrink speeds depend on frame rate.
        if (tmdel>0) tmdel--;
        if (tmdel == 0 && tmDelete)
        {
            // After the wait, 10% is removed each frame; from 100 the scale goes under 5 on frame
            // 29 (0.9^29 ≈ 0.047).
            tmDelete.transform.localScale = Vector3.Lerp(tmDelete.transform.localScale, Vector3.zero, 0.1f);
            if (tmDelete.transform.localScale.x < 5)
            {
                tmDelete.SetActive(false);
            }
        }

    }
    /// <summary>
    /// The key must match exactly, and an unknown key still plays waterBlack and resets tmdel
    /// without changing any part.
    /// </summary>
    public void Upgrade(string what)
    {
        waterBlack.Play();
        // gameObject serves as the "nothing chosen" marker, checked at the end before any part is
        // touched.
        GameObject adding = gameObject;
        GameObject removing = gameObject;
        if (what == "entrails")
        {
            // The three checks run in order with no else, but SetActive is only called after them,
            // so a state can match at most one check per call. With none active only A is added,
            // and B is not picked in the same call.
            if (!entrailsA.activeInHierarchy && !entrailsB.activeInHierarchy && !entrailsC.activeInHierarchy)
            {
                adding = entrailsA;

            }
            if (entrailsA.activeInHierarchy && !entrailsB.activeInHierarchy && !entrailsC.activeInHierarchy)
            {
                removing = entrailsA;
                adding = entrailsB;
            }
            if (!entrailsA.activeInHierarchy && entrailsB.activeInHierarchy && !entrailsC.activeInHierarchy)
            {
                removing = entrailsB;
                adding = entrailsC;
            }
        }

        if (what == "thorns")
        {
            if (!thornsA.activeInHierarchy && !thornsB.activeInHierarchy && !thornsC.activeInHierarchy)
            {
                adding = thornsA;

            }
            if (thornsA.activeInHierarchy && !thornsB.activeInHierarchy && !thornsC.activeInHierarchy)
            {
                removing = thornsA;
                adding = thornsB;
            }
            if (!thornsA.activeInHierarchy && thornsB.activeInHierarchy && !thornsC.activeInHierarchy)
            {
                removing = thornsB;
                adding = thornsC;
            }
        }

        // The opening parts are not shrunk at once: the old stage goes to tmDelete and starts
        // shrinking only 50 frames later, while the next stage grows.
        if (what == "openingact")
        {
            if (OpeningActA.activeInHierarchy && !OpeningActB.activeInHierarchy && !OpeningActC.activeInHierarchy)
            {

                adding = OpeningActB;
                tmDelete = OpeningActA;

            }
            if (!OpeningActA.activeInHierarchy && OpeningActB.activeInHierarchy && !OpeningActC.activeInHierarchy)
            {
                adding = OpeningActC;
                tmDelete = OpeningActB;
            }
        }

        if (what == "sores")
        {
            if (!SoresA.activeInHierarchy && !SoresB.activeInHierarchy && !SoresC.activeInHierarchy)
            {
                adding = SoresA;

            }
            if (SoresA.activeInHierarchy && !SoresB.activeInHierarchy && !SoresC.activeInHierarchy)
            {
                removing = SoresA;
                adding = SoresB;
            }
            if (!SoresA.activeInHierarchy && SoresB.activeInHierarchy && !SoresC.activeInHierarchy)
            {
                removing = SoresB;
                adding = SoresC;
            }
        }
        if (what == "feet")
        {
            if (!FeetA.activeInHierarchy && !FeetB.activeInHierarchy && !FeetC.activeInHierarchy)
            {
                adding = FeetA;

            }
            if (FeetA.activeInHierarchy && !FeetB.activeInHierarchy && !FeetC.activeInHierarchy)
            {
                removing = FeetA;
                adding = FeetB;
            }
            if (!FeetA.activeInHierarchy && FeetB.activeInHierarchy && !FeetC.activeInHierarchy)
            {
                removing = FeetB;
                adding = FeetC;
            }
        }
        // The new part starts at zero scale and Update grows it toward 100.
        if (adding != gameObject)
        {
            adding.SetActive(true);
            // There is a single add slot and a single remove slot. A new call takes them over; a
            // part still growing keeps whatever scale it had reached, and one still shrinking is
            // hidden at once.
            transformAdd = adding.transform;
            adding.transform.localScale = Vector3.zero;
        }
        if (removing != gameObject)
        {
            if (transformRemove) { transformRemove.gameObject.SetActive(false); }
            transformRemove = removing.transform;
        }
        // Every call restarts the wait, so repeated calls within 50 frames hold back the shrinking
        // of tmDelete.
        tmdel = 50;
    }
    public void Take()
    {
        survEP.TakeFood();
    }
}
