/*
 * Publishes sprites and prefabs assigned in the Inspector through static fields, so any script can
 * read them without a reference; ItemBar, for example, swaps a filled bowl to
 * GlobalSpriteStorage.fullFoodBowl. The statics stay null until this component's Start runs. If
 * several instances exist, the last Start to run sets the values.
 */
using UnityEngine;

public class GlobalSpriteStorage : MonoBehaviour
{
    /// <summary>
    /// Static copies, each filled from its instance counterpart below during Start.
    /// </summary>
    public static Sprite emptyFoodBowl;
    public static Sprite emptyWaterBowl;
    public static Sprite fullFoodBowl;
    public static Sprite fullWaterBowl;
    public static Sprite halfEmptyWaterBowl;
    public static Sprite contaminatedFoodBowl;
    public static Sprite stagnentWaterBowl;
    public static Sprite beserkingCat;
    public static GameObject Broom;
    public static GameObject BroomPoop;
    public static Sprite FoodBowlWithPests;
    public static Sprite WaterBowlWithPests;
    public static GameObject Drain;
    /// <summary>
    /// Inspector-set sources. Start copies each into the static field of the same role, e.g.
    /// FoodBowl into emptyFoodBowl.
    /// </summary>
    public Sprite FoodBowl;
    public Sprite WaterBowl;
    public Sprite filledFoodBowl;
    public Sprite filledWaterBowl;
    public Sprite HalfWaterBowl;
    public Sprite contaminatedPublicFoodBowl;
    public Sprite stagnentWater;
    public Sprite beserkCat;
    public GameObject broomItem;
    public GameObject broomPoopItem;
    public GameObject drainItem;
    public Sprite PestsFoodBowl;
    public Sprite PestsWaterBowl;
    // Start is called before the first frame update
    void Start()
    {
        emptyFoodBowl = FoodBowl;
        emptyWaterBowl = WaterBowl;
        contaminatedFoodBowl = contaminatedPublicFoodBowl;
        stagnentWaterBowl = stagnentWater;
        fullFoodBowl = filledFoodBowl;
        fullWaterBowl = filledWaterBowl;
        Broom = broomItem;
        BroomPoop = broomPoopItem;
        Drain = drainItem;
        beserkingCat = beserkCat;
        halfEmptyWaterBowl = HalfWaterBowl;
        FoodBowlWithPests = PestsFoodBowl;
        WaterBowlWithPests = PestsWaterBowl;
    }
}
