// Jobs 7 to 12 and 17: the toolbar's items, the item bar and the cleaning tools.
using System.Linq;
using UnityEngine;
using Xunit;

public class ToolTests : Play
{
    [Fact]
    public void BowlsArePlacedOnFreeFloorOnly()
    {
        Start("EndlessLevel");
        // The held bowl follows the pointer, so moving to 3 2 puts it there before any click.
        Do("press Food Bowl Btn", "move 3 2");
        GameObject bowl = Tagged("FoodBowl").Single();
        Assert.Equal("3 2", At(bowl));
        // The first click sets the food bowl down. The water bowl on the same spot is refused, and
        // the toolbar stays clicked, so the held water bowl can still go elsewhere.
        Do("click 3 2", "press Water Bowl Btn", "click 3 2");
        Assert.Equal("Invalid placement", Get<TMPro.TextMeshProUGUI>("InvalidPlacement Obj(Clone)").text);
        Assert.True(Get<ToolBar>("Toolbar").clicked);
        // Once the water bowl is placed, moving the pointer moves neither bowl.
        Do("click -3 2", "move 0 0");
        Assert.Equal("3 2", At(bowl));
        Assert.Equal("-3 2", At(Tagged("WaterBowl").Single()));
        NoExceptions();
    }

    [Fact]
    public void FillingABowlCallsTheCats()
    {
        Start("EndlessLevel");
        Do("press Food Bowl Btn", "click -3 0", "press Water Bowl Btn", "click 3 0", "wait 8.1");
        Do("press Food Btn", "click -3 0", "press Water Btn", "click 3 0");
        GameObject food = GameObject.Find("FoodBowl(Clone)");
        // Filling changes the food bowl's sprite to filledFoodBowl and the water bowl's tag to
        // filledWaterBowls.
        Assert.Equal("filledFoodBowl", Sprite(food));
        Assert.Equal("filledWaterBowls", GameObject.Find("WaterBowl(Clone)").tag);
        CatMovement cat = Tagged("Cat").Single().GetComponent<CatMovement>();
        // The one cat heads for water if it has already eaten, and for food if it has not.
        Assert.Equal(cat.hasCatAte ? "WaterBowl(Clone)" : "FoodBowl(Clone)", cat.destination.parent.name);
        Do("press Food Btn", "click 0 -2");
        Assert.NotNull(GameObject.Find("InvalidPlacement Obj(Clone)"));
        // Unlike a refused bowl, food poured on bare floor is refused and also clears the
        // toolbar's clicked flag.
        Assert.False(Get<ToolBar>("Toolbar").clicked);
        NoExceptions();
    }

    [Fact]
    public void AnEmptyBowlMoves()
    {
        Start("EndlessLevel");
        // Clicking an empty placed bowl picks it up again. It follows the pointer to -1 -1 and the
        // click there sets it down, so the last move leaves it where it is.
        Do("press Food Bowl Btn", "click 3 2", "wait 0.1", "click 3 2", "move -1 -1", "click -1 -1", "move 4 4");
        Assert.Equal("-1 -1", At(Tagged("FoodBowl").Single()));
        NoExceptions();
    }

    [Fact]
    public void TrashTakesPestsAway()
    {
        // Two saved stars for level 3 make the pest level offer Skip, which is used here to get
        // past its tutorial.
        PlayerPrefs.SetInt("Stars3", 2);
        Start("PestLvl");
        Do("press Skip", "wait 0.1");
        int score = Get<CleanlinessBar>("Cleanliness Score").Score;
        Do("press Trash Btn", "click 2 1", "wait 0.1");
        Assert.Null(GameObject.Find("Pest Bowl"));
        // Trashing the pest bowl at 2 1 removes it and adds 100 to the score.
        Assert.Equal(score + 100, Get<CleanlinessBar>("Cleanliness Score").Score);
        // Trash clicked on empty floor is refused.
        Do("press Trash Btn", "click 0 -3");
        Assert.NotNull(GameObject.Find("InvalidPlacement Obj(Clone)"));
        NoExceptions();
    }

    [Fact]
    public void DroppedToolCanBeTakenAgain()
    {
        Start("EndlessLevel");
        // Dropping the food bag destroys it. Pressing Food again brings a new bag, and the toolbar
        // is clicked once more.
        Do("press Food Btn", "press Drop Btn", "wait 0.1");
        Assert.Null(GameObject.Find("FoodBag(Clone)"));
        Do("press Food Btn", "wait 0.1");
        Assert.NotNull(GameObject.Find("FoodBag(Clone)"));
        Assert.True(Get<ToolBar>("Toolbar").clicked);
        NoExceptions();
    }

    [Fact]
    public void ItemBarPlacesAndFills()
    {
        Start("PedestrianMain");
        // The item bar's buttons are used after the 5.1 s wait. Bowls go to -3 0 and then 3 0, and
        // only the first one is filled.
        Do("wait 5.1", "press Item Food Bowl", "click -3 0", "wait 0.1");
        GameObject bowl = Tagged("FoodBowl").Single();
        Assert.Equal("-3 0", At(bowl));
        Do("press Item Food Bowl", "click 3 0", "wait 0.1");
        GameObject other = Tagged("FoodBowl").Single(b => At(b) == "3 0");
        Do("press Item Food", "click -3 0", "wait 0.3");
        // While the bag pours it stays lifted, and a second click fills no other bowl.
        Assert.Equal("-3 0.5", At(GameObject.Find("FoodBag(Clone)")));
        Do("click 3 0", "wait 2");
        Assert.Equal("filledFoodBowl", Sprite(bowl));
        Assert.True(bowl.CompareTag("filledFoodBowls") || bowl.layer == LayerMask.NameToLayer("selected"));
        // The click made during the pour leaves the bowl at 3 0 with its empty sprite and tag,
        // while the first bowl is filled and is either tagged as filled or already reserved by a
        // cat.
        Assert.Equal(("FoodBowl", "FoodBowl"), (Sprite(other), other.tag));
        NoExceptions();
    }
}
