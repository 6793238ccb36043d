/*
 * Checks two looping decorations on the menu map. A car crosses the road between x = -700 and 700,
 * swapping its name between "1" and "2" and turning to 180 degrees. A farmer hops from (-400,
 * -200) to (-250, -200) in about 0.6 seconds each time it is enabled.
 */
using UnityEngine;
using Xunit;

public class MenuDecorationTests
{
    [Fact]
    public void CarDrivesToTheOtherSideTurnsAndSwapsItsName()
    {
        var s = new Session(0);
        // Five-times scaled time lets each crossing fit within the 5-second limits.
        Time.timeScale = 5;
        GameObject car = s.Find("Map/Road/1");
        Assert.Equal(-700, car.transform.localPosition.x, 1);
        Assert.True(s.RunUntil(() => car.name == "2", 5));
        Assert.Equal(700, car.transform.localPosition.x, 1);
        Assert.True(s.RunUntil(() => car.transform.localEulerAngles.y == 180, 1));
        Assert.True(s.RunUntil(() => car.name == "1", 5));
        Assert.Equal(-700, car.transform.localPosition.x, 1);
    }

    [Fact]
    public void CharacterHopsToItsTargetEachTimeItIsEnabled()
    {
        var s = new Session(0);
        GameObject farmer = s.Find("Map/Farmer");
        s.Do("wait 0.6");
        Assert.Equal(new Vector3(-250, -200, 0), farmer.transform.localPosition);
        farmer.SetActive(false);
        // Disabling the farmer puts it back at its start position at once.
        Assert.Equal(new Vector3(-400, -200, 0), farmer.transform.localPosition);
        farmer.SetActive(true);
        s.Do("wait 0.2");
        Assert.True(farmer.transform.localPosition.y > -200);
        s.Do("wait 0.4");
        Assert.Equal(new Vector3(-250, -200, 0), farmer.transform.localPosition);
    }

    [Fact]
    public void AfterAReturnFromAShopTheFarmerHopsFromItsPlace()
    {
        // RHome=1 starts the menu on the level panel, so the farmer waits at its start until Back
        // shows the map.
        var s = new Session(0, _ => PlayerPrefs.SetInt("RHome", 1));
        GameObject farmer = s.Find("Map/Farmer");
        Assert.Equal(new Vector3(-400, -200, 0), farmer.transform.localPosition);
        s.Do("tap Canvas/LevelPanel/Back");
        s.Do("wait 0.6");
        Assert.Equal(new Vector3(-250, -200, 0), farmer.transform.localPosition);
    }
}
