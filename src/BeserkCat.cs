using System.Collections;
using UnityEngine;

/// <summary>
/// Sends a cat that has gone too long with an empty hunger or thirst bar after the first object
/// tagged "Person".
/// </summary>
public class BeserkCat : MonoBehaviour
{
    public HungerAndThirst hungerAndThirst;
    SpriteRenderer catSpriteRenderer;
    CatMovement catMovement;
    public Animator anim;
    GameObject target;

    [Header("Beserk Conditions")]
    public float timeUntilBeserk;
    float beserkDelay;
    public bool isBeserk;

    // Start is called before the first frame update
    void Start()
    {
        catSpriteRenderer = GetComponent<SpriteRenderer>();
        catMovement = GetComponent<CatMovement>();
        beserkDelay = timeUntilBeserk;
    }

    // Update is called once per frame
    void Update()
    {
        // The countdown only runs while the cat is idle, not eating or drinking, and has had
        // neither food nor water; otherwise it resets to its starting delay.
        if (!catMovement.LocationSecured && !isBeserk && !anim.GetBool("Eating") && !anim.GetBool("Drinking") && !catMovement.hasCatAte && !catMovement.hasCatDrank)
        {
            if ((hungerAndThirst.thirstImage.fillAmount <= 0) || (hungerAndThirst.hungerImage.fillAmount <= 0))
            {
                timeUntilBeserk -= Time.deltaTime;

                // This starts a new coroutine each frame until FindAndBerserk sets isBeserk, which
                // can take several frames if no Person exists yet.
                if (timeUntilBeserk <= 0)
                {
                    StartCoroutine(FindAndBerserk());
                }
            }
        }
        else
        {
            timeUntilBeserk = beserkDelay;
        }

        if (isBeserk == true && target == null)
        {
            StartCoroutine(FindAndBerserk());
        }
    }

    IEnumerator FindAndBerserk()
    {
        // Stops the cat's eat and drink coroutines so they cannot reassign its destination.
        catMovement.StopAllCoroutines();
        target = GameObject.FindGameObjectWithTag("Person");

        while (target == null)
        {
            //wait for 0.5 seconds if there is no person yet
            yield return new WaitForSeconds(0.5f);

            target = GameObject.FindGameObjectWithTag("Person");
        }

        anim.SetBool("Idle", false);
        anim.SetBool("Berserk", true);

        catSpriteRenderer.sprite = GlobalSpriteStorage.beserkingCat;
        catMovement.destination = target.transform;
        catMovement.aiSetter.target = target.transform;
        // Setting LocationSecured keeps CatMovement's FixedUpdate steering toward the person.
        catMovement.LocationSecured = true;
        isBeserk = true;
    }
}
