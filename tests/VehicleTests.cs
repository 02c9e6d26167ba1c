/*
 * Jobs 11-15: the excavator, its zone, the dumper, the gate and parking, played through the
 * player's gameplay scene.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The local Euler angles read here lie between 0 and 360, so a limit of -45 degrees reads as 315.
/// </summary>
public class VehicleTests : PlayTest
{
    [Fact]
    public void ExcavatorJointsFollowTheirAxesWithinLimitsAndTyresScrollWhenMoving()
    {
        StartLevel(1);
        // Two seconds at full axis push every joint to its limit: the lower arm to 30, the middle
        // arm to -45, the cabin to 90 and the bucket to -60 degrees.
        Play("axis Horizontal 1", "axis Vertical -1", "axis Horizontal1 1", "axis Vertical1 -1", "wait 2");
        Assert.Equal(30, Angles("LowerArm").x);
        Assert.Equal(315, Angles("MiddleArm").x);
        Assert.Equal(90, Angles("Cabin").y);
        Assert.Equal(300, Angles("Bucket").x);

        var tyre = Get<TextureOffsetChagne>("Tyre1");
        // The tyre scrolling stays off at speed 1, runs at speed 20 and stops again at 0.
        Play("drive 1", "wait 0.5");
        Assert.False(tyre.enabled);
        Play("drive 20", "wait 0.5");
        Assert.True(tyre.enabled);
        Assert.True(Get<Renderer>("Tyre2").material.mainTextureOffset.y > 0);
        Play("drive 0");
        Assert.False(tyre.enabled);
    }

    [Fact]
    public void ExcavatorZoneSwapsTheControlsAndHoldsTheCar()
    {
        StartLevel(1);
        // Entering the zone swaps the controls and makes the car kinematic so that it holds still.
        Play("enter Car ExcavatorZone");
        Assert.False(Shown("DrivingControls"));
        Assert.True(Shown("ExcavatorControls"));
        Assert.True(Get<Rigidbody>("Car").isKinematic);
    }

    [Fact]
    public void DumperTiltsWithinLimitsCountsEachRockOnceAndEndsAfterTheEndCamera()
    {
        StartLevel(1);
        // The truck arm stops at -90 and the bed at -80, and driving the axis the other way brings
        // the bed back up to 0.
        Play("axis Horizontal1 -1", "axis Vertical1 -1", "wait 2");
        Assert.Equal(270, Angles("TruckArm").x);
        Assert.Equal(280, Angles("TruckBed").x);
        Play("axis Vertical1 1", "wait 2");
        Assert.Equal(0, Angles("TruckBed").x);

        // Rock1 goes in, comes out and goes in again, but it counts once, so two rocks are not
        // enough for the end camera.
        Play("enter Rock1 Truck", "exit Rock1 Truck", "enter Rock1 Truck", "enter Rock2 Truck");
        Assert.False(Shown("EndCamera"));
        Play("enter Rock3 Truck");
        Assert.True(Shown("EndCamera"));
        Assert.True(Get<Animator>("EndCamera").enabled);
        // The level completes exactly 5 seconds after the third rock: not at 4.9, but at 5.0.
        Play("wait 4.9");
        Assert.False(Shown("LevelComplete"));
        Play("wait 0.1");
        Assert.True(Shown("LevelComplete"));
    }

    [Fact]
    public void DumperWithDropPointsShowsTheNextOneInsteadOfEnding()
    {
        StartLevel(2);
        // Level 2 has drop points, so after its two rocks the first one appears and, even after 6
        // seconds, the level does not complete.
        Play("enter Rock1 Truck", "enter Rock2 Truck", "wait 6");
        Assert.True(Shown("Drop1"));
        Assert.False(Shown("Drop2") || Shown("LevelComplete"));
        Assert.False(Get<Rigidbody>("Truck").isKinematic);
    }

    [Fact]
    public void GateSwitchesItsObjectsWhenThePlayerEnters()
    {
        StartLevel(2);
        Assert.True(Shown("Barrier"));
        // Only the player opens the gate; a rock entering it changes nothing.
        Play("enter Rock1 Gate");
        Assert.False(Shown("Arrow"));
        Play("enter Car Gate");
        Assert.True(Shown("Arrow"));
        Assert.False(Shown("Barrier"));
    }

    [Fact]
    public void EnableDisableObjectsSwitchesOnWaking()
    {
        // Shown starts hidden, and the 0.02-second wait lets the switcher wake and swap both
        // objects.
        var shown = Scenes.Make("Shown", null, false);
        var hidden = Scenes.Make("Hidden");
        var switcher = Scenes.Make<EnableDisableObjects>("Switcher");
        Scenes.Set(switcher, "enableObjects", new[] { shown });
        Scenes.Set(switcher, "disableObjects", new[] { hidden });
        Play("wait 0.02");
        Assert.True(Shown("Shown"));
        Assert.False(Shown("Hidden"));
    }

    [Fact]
    public void ParkingFillsWithBothEndsInTheBayAndEmptiesOnLeaving()
    {
        StartLevel(2);
        // The bar appears only once both ends are in the bay; after 1 second it is about half
        // full, so filling takes about 2 seconds.
        Play("enter Front BayFront", "wait 1");
        Assert.False(Shown("ParkingBar"));
        Play("enter Back BayBack", "wait 1");
        Assert.InRange(Get<Image>("ParkingFill").fillAmount, 0.45f, 0.55f);
        // Leaving the bay hides the bar and resets its fill to 0.
        Play("exit Back BayBack", "wait 1");
        Assert.False(Shown("ParkingBar"));
        Assert.Equal(0, Object.FindObjectOfType<GamePlayUIManager>().parkingProgressBar.fillAmount);
        // With only the back end inside, the bar stays hidden.
        Play("exit Front BayFront", "enter Back BayBack", "wait 1");
        Assert.False(Shown("ParkingBar"));
        // Parking completes after about 2 seconds, between 1.9 and 2.1, and the bay is then
        // hidden.
        Play("enter Front BayFront", "wait 1.9");
        Assert.False(Shown("LevelComplete"));
        Play("wait 0.2");
        Assert.True(Shown("LevelComplete"));
        Assert.False(Shown("Bay"));
    }

    [Fact]
    public void ParkingHoldsWhileTwoStayInsideAndStartsAfreshAfterARestart()
    {
        StartLevel(2);
        // The back end is still inside BayBack when the front end leaves it, so parking goes on
        // and completes.
        Play("enter Front BayFront", "enter Back BayBack", "enter Front BayBack", "exit Front BayBack", "wait 2.1");
        Assert.True(Shown("LevelComplete"));
        StartLevel(2);
        // The front end entered before the restart, yet afterwards the back end alone does not
        // start the bar.
        Play("enter Front BayFront", "click Pause", "click Restart", "wait 4", "click Ok", "enter Back BayBack", "wait 1");
        Assert.False(Shown("ParkingBar"));
    }
}
