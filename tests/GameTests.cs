using System;
using System.IO;
using System.Linq;
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;

// The engine stand-in is static: the tests play one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// These read the panels of the latest Load's manager, whose Awake sets Instance.
    /// </summary>
    static GameObject Complete { get { return GameManager.Instance.levelComplete; } }
    static GameObject Failed { get { return GameManager.Instance.levelFailed; } }

    [Fact]
    public void SceneryWearsTheBarDownAndTheEighteenthHitFailsTheLevel() {
        Scene.Load(1);
        // From the full bar of 1, seventeen hits leave 0.15.
        for (int i = 0; i < 17; i++) Scene.Play("env");
        // Both values are rounded to three decimals, so float drift from the repeated hits cannot
        // fail the check.
        Assert.Equal(0.15f, BusHealthWork.instance.health.fillAmount, 3);
        Assert.True(Scene.Bus.GetComponent<AudioSource>().isPlaying);
        Assert.False(Failed.activeSelf);
        Scene.Play("env");
        Assert.True(Failed.activeSelf);
    }

    [Fact]
    public void WaterFailsTheLevel() {
        Scene.Load(2);
        Scene.Play("Water");
        Assert.True(Failed.activeSelf);
        Assert.False(Complete.activeSelf);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    [InlineData(5)]
    [InlineData(6)]
    [InlineData(7)]
    [InlineData(8)]
    public void ALevelPlayedParkThenDropIsComplete(int level) {
        Scene.Load(level);
        Water_Collision bus = Scene.Bus.GetComponent<Water_Collision>();
        GameObject park = GameManager.Instance.tasks[0], drop = GameManager.Instance.tasks[1];
        Vector3 start = bus.transform.position;
        // Before Park, the Drop trigger is inactive, so Engine.Enter ignores it: the bus stays put
        // and its counter stays 0.
        Scene.Play("Drop");
        Assert.Equal(start, bus.transform.position);
        Assert.Equal(0, bus.counter);

        Scene.Play("Park");
        Vector3 point = bus.park_points[level - 1].transform.position;
        // After Park, the bus stands 0.5 above the level's park point.
        Assert.Equal(new Vector3(point.x, point.y + 0.5f, point.z), bus.transform.position);
        Assert.False(park.activeSelf);
        Assert.Null(park.GetComponent<bl_MiniMapItem>());
        Assert.True(bus.controls.activeSelf);
        Assert.False(bus.GetComponent<Rigidbody>().isKinematic);
        Assert.True(drop.activeSelf);
        Assert.False(Complete.activeSelf);
        // By the end of the 30 s, the fade has cleared again.
        Assert.Equal(0, Fader.Instance.image.color.a);

        Scene.Play("Drop");
        Assert.Equal(bus.drop_points[level - 1].transform.position, bus.transform.position);
        Assert.False(bus.controls.activeSelf);
        Assert.True(Complete.activeSelf);
        Assert.Equal(0, Fader.Instance.image.color.a);
    }

    [Fact]
    public void TheFaderCoversTheScreenWhileTheBusIsMovedAndClearsIt() {
        Scene.Load(1);
        Fader fader = Fader.Instance;
        // Fading at 1 per second, 64 steps of 1/64 s land exactly on 1, since 1/64 is exact in
        // binary.
        fader.FadeIn(1);
        Engine.Play(1);
        Assert.Equal(1, fader.image.color.a);
        fader.FadeOut(1);
        Engine.Play(1);
        Assert.Equal(0, fader.image.color.a);
        fader.FadeIn(1);
        // The later FadeOut replaces the FadeIn before any step runs, so alpha stays 0.
        fader.FadeOut(1);
        Engine.Play(1);
        Assert.Equal(0, fader.image.color.a);

        // Entering the trigger directly and playing only 1 s stops partway: the bus is already at
        // level 1's park point, x = 100, while the screen is still covered.
        Engine.Enter(Scene.Bus, GameManager.Instance.tasks[0].GetComponent<Collider>());
        Engine.Play(1);
        Assert.Equal(100, Scene.Bus.transform.position.x);
        Assert.Equal(1, fader.image.color.a);
    }

    [Fact]
    public void TheShopRequestsItsProductsAndBuysAndRestoresNothingUnpaid() {
        // Only the first controller of a run survives scene loads: the one of an earlier test goes.
        if (PurchaseController.Instance) UnityEngine.Object.Destroy(PurchaseController.Instance.gameObject);
        BillingProduct[] requested = null;
        BillingTransaction bought = null;
        // The store's events are static, so these handlers are removed in the finally block to
        // keep them out of other tests.
        Action<BillingProduct[], string> onRequest = (products, error) => requested = products;
        Action<BillingTransaction> onPurchase = transaction => bought = transaction;
        Billing.DidFinishRequestForBillingProductsEvent += onRequest;
        Billing.DidFinishProductPurchaseEvent += onPurchase;
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        try {
            Scene.Load(1);
            string[] ids = PurchaseController.Instance.PurchaseId;
            // The products requested during Load are exactly the controller's ids.
            Assert.Equal(ids, requested.Select(product => product.ProductIdentifier));
            Scene.Play("buy1");
            Assert.Equal(ids[1], bought.ProductIdentifier);
            Assert.NotEqual(eBillingTransactionState.PURCHASED, bought.TransactionState);
            // Output is captured only around the restore, so the log holds only what that move
            // writes.
            Console.SetOut(log);
            Scene.Play("restore");
        }
        finally {
            Console.SetOut(console);
            Billing.DidFinishRequestForBillingProductsEvent -= onRequest;
            Billing.DidFinishProductPurchaseEvent -= onPurchase;
        }
        // The stub's own restore line reads differently, so this text comes from code other than
        // the stub's store.
        Assert.Contains("Count of transaction information received = 0.", log.ToString());
    }
}
