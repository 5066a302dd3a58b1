/*
 * Drives the game through the Play helpers and then checks the results. Most steps are input
 * strings passed to Do: presses and releases, clicks on labelled buttons, key taps, mouse axis
 * values, frame counts, and move and lookat commands on named objects. The checks read the static
 * state on GameManager, InventoryScript and AimScript, components fetched by object name, the
 * printed Screen and the Log. Every test but the money-rules one calls Join before acting. The
 * refused gravity gun shows why some tests call BecomeAdmin first.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Jobs 10 to 17: money, items in hand, guns, grenades, C4, gravity gun, tools, inventory; then the money and inventory rules.</summary>
public class ItemTests : Play
{
    /// <summary>
    /// Read from GameManager.grabItem on each use, so it follows pickups, drops and swaps.
    /// </summary>
    static GameObject Held { get { return GameManager.grabItem; } }

    /// <summary>Buys the Corner Shop with pocket cash; its door's key lands in the hand.</summary>
    static void BuyCornerShop()
    {
        // Exactly the Pocket ($5000) price, so the purchase is neither refused nor leaves change.
        GameManager.cash = 5000;
        Face("Shop Counter");
        Do("press Use", "release Use", "click Purchase business", "click Pocket ($5000)", "click Close");
    }

    [Fact]
    public void MoneyPaysByCreditWithInterestShowsTheChangeAndIsSavedForTheNextStart()
    {
        // The prefs file is chosen before Join, so the saved bank can be read back here and
        // carried into the restart below.
        string prefs = Path.GetTempFileName();
        PlayerPrefs.UseFile(prefs);
        Join();
        // A fresh join has no pocket cash and 10000 in the bank, so the $900 pocket purchase must
        // be refused.
        Assert.Equal(0, GameManager.cash);
        Assert.Equal(10000, GameManager.bank);
        Face("Gun Counter");
        Do("press Use", "release Use", "click Purchase weapon", "click Pocket ($900)", "frames 1");
        Assert.Contains("You don't have enough money to purchase this.", Screen);
        Do("click OK", "frames 1");
        Assert.DoesNotContain("enough money", Screen);
        // Credit costs 1035, which is 900 × 1.15, and it comes from the bank: 10000 − 1035 = 8965.
        Do("click Purchase weapon", "click Credit ($1035)", "frames 1");
        Assert.Equal(8965, GameManager.bank);
        Assert.Equal("Mac10(Clone)", Held.name);
        Assert.Contains("(-1,035)", Screen);
        // After 120 frames the bank has been written to prefs as a string.
        Do("frames 120");
        Assert.Equal("8965", PlayerPrefs.GetString("bank", null));

        new ItemTests(); // the next start: a fresh engine and scene reading the same prefs file, as the host does
        PlayerPrefs.UseFile(prefs);
        // One frame lets the new scene read the bank before the file is deleted.
        Do("frames 1");
        File.Delete(prefs);
        Assert.Equal(8965, GameManager.bank);
    }

    [Fact]
    public void ItemInHandIsRefusedIfAdminOnlyFiresReloadsDropsIsGrabbedAndThrownWithItsLastMove()
    {
        Join();
        // There is no BecomeAdmin, so Use must refuse the gun and leave the hand empty.
        PhotonNetwork.Instantiate("Editor/GravityGun", new Vector3(-1, 1, 1.2f), Quaternion.identity, 0);
        Face("GravityGun(Clone)");
        Press("Use");
        Assert.Null(Held);
        Assert.Contains("Item is admin-only!", Screen);

        Spawn("Spawn pistol");
        GunScript pistol = Held.GetComponent<GunScript>();
        // One shot from the full 12-round magazine leaves 11, and the reload refills it to 12.
        Do("frames 90", "press Fire1", "release Fire1");
        Assert.Equal(11, pistol.bulletsInMag);
        Do("press Reload", "release Reload", "frames 90");
        Assert.Equal(12, pistol.bulletsInMag);
        Press("Drop");
        Assert.Null(Held);
        // A still hand drops the pistol to physics, not kinematic, with almost no speed.
        Assert.False(pistol.rigidbody.isKinematic);
        Assert.True(pistol.rigidbody.velocity.magnitude < 0.01f);
        Face("Pistol(Clone)");
        Press("Use");
        Assert.Same(pistol.gameObject, Held);

        Do("frames 30", "move PlayerPrefab(Clone) 3 1 0", "frames 1");
        Vector3 before = pistol.transform.position; // the camera, and the held pistol with it, is still catching up
        Do("press Drop");
        // Thrown with its last move: the velocity must equal that frame's displacement times 30,
        // within 0.001.
        Assert.True(Vector3.Distance((pistol.transform.position - before) * 30f, pistol.rigidbody.velocity) < 0.001f);
        Assert.True(pistol.rigidbody.velocity.x > 1f);
    }

    [Fact]
    public void GunFiresAtItsRateSpreadsLessAimedEmptiesAndReloadsAndBulletsHurtPlayersAndCars()
    {
        Join();
        Face("Vehicle Kiosk");
        Do("press Use", "release Use", "click Spawn Car", "click Close");
        GameObject other = PhotonNetwork.Instantiate("PlayerPrefab", new Vector3(10, 1, -5), Quaternion.identity, 0);
        other.name = "Other Player";
        // The player is turned toward the other player, so each shot of the first burst hits them.
        Do("move PlayerPrefab(Clone) 10 1 -10", "lookat PlayerPrefab(Clone) \"Other Player\"");
        Spawn("Spawn AR15");
        GunScript gun = Held.GetComponent<GunScript>();
        Do("frames 140", "press Fire1");
        // The first shot leaves at the minimum spread; holding the trigger widens it afterwards.
        Assert.Equal(gun.minSpread, Get<BulletScript>("Bullet(Clone)").spread);
        Do("frames 59", "release Fire1");
        Assert.Equal(30 - 9, gun.bulletsInMag); // one shot each 7 frames: more than 0.1 s must pass
        Assert.True(gun.spread > gun.minSpread);
        // All 9 bullets hit the other player, who started at 100 health.
        Assert.Equal(100f - 9 * gun.damage, other.GetComponent<PlayerCreated>().health);

        // The other player is moved out of the way so the aimed shot hits the car instead. Fire2
        // aims.
        Do("move \"Other Player\" 20 1 -5", "frames 180", "press Fire2", "press Fire1");
        Assert.True(AimScript.isAiming);
        Assert.Equal(gun.minSpread * gun.aimSpread, Get<BulletScript>("Bullet(Clone)").spread);
        Do("release Fire1");
        Assert.Equal(100f - gun.damage, Get<CarController>("Car(Clone)").health);

        // Some 20 rounds remain (30 − 9 − 1). At one shot per 7 frames they need about 140 of the
        // 200 frames, so the magazine runs dry.
        Do("release Fire2", "lookat PlayerPrefab(Clone) \"Red Zone\"", "press Fire1", "frames 200", "release Fire1");
        Assert.Equal(0, gun.bulletsInMag);
        Press("Reload");
        Assert.True(AimScript.gunIsReloading);
        // The reload refills all 30 rounds within 140 frames.
        Do("frames 140");
        Assert.Equal(30, gun.bulletsInMag);
    }

    [Fact]
    public void GrenadesThrownExplodeAfterTheirFuseWithTheirEffects()
    {
        Join();
        BecomeAdmin();
        Spawn("Spawn smoke grenade");
        // Each grenade is moved to its own spot after the throw, and all three go off within the
        // 300 frames.
        Do("press Fire1", "release Fire1", "move grenadeSmoke(Clone) 6 1 10");
        Spawn("Spawn flash grenade");
        Do("press Fire1", "release Fire1", "move grenadeFlash(Clone) -8 1 4");
        Spawn("Spawn Molotov Cocktail");
        Do("press Fire1", "release Fire1", "move Molotov(Clone) 1.5 1 -3.2", "frames 300");
        Assert.NotNull(Find("SmokeCloud(Clone)"));
        Assert.True(GameManager.earRing.isPlaying);
        Assert.True(WhiteScreen.whiteScreenALerp > 0.5f);
        Assert.NotNull(Find("MolotovFire(Clone)"));
        // The Molotov's fire hurts the player without killing them.
        Assert.InRange(GameManager.playerHealth, 1f, 99f);
        // The door is still locked here; only the HE blast below opens it.
        Assert.True(Get<DoorScript>("Shop Door").locked);

        Spawn("Spawn HE grenade");
        Rigidbody grenade = Held.rigidbody;
        Do("press Fire1", "release Fire1");
        Vector3 forward = GameManager.player.transform.forward;
        Assert.Equal(30f, Dot(grenade.velocity, forward), 0); // 1500 N per kg for one 0.02 s step
        Do("move grenadeHE(Clone) 0 1 19");
        int frames = 2; // frames since the throw; the fuse runs 300 frames, the explosion comes in the next
        float health = 0;
        // Steps one frame at a time and keeps the health from the frame before the blast. The loop
        // ends when the grenade is gone, or at 400 frames if it never is.
        for (; Find("grenadeHE(Clone)") != null && frames < 400; frames++)
        {
            health = GameManager.playerHealth;
            Do("frames 1");
        }
        Assert.Equal(301, frames);
        // Damage falls linearly from 400 at the blast point to 0 at 20 units. At 15 units it is (1
        // − 15/20) × 400 = 100.
        float damage = (1 - Vector3.Distance(GameManager.player.transform.position, new Vector3(0, 1, 19)) / 20) * 400;
        // The blast frame also carries one frame of bleeding, bleedRate / 60. The check is to two
        // decimals.
        Assert.Equal(health - GameManager.bleedRate / 60 - damage, GameManager.playerHealth, 2);
        Assert.False(Get<DoorScript>("Shop Door").locked);
        Assert.True(Get<GlassScript>("Window").isBroken);
        Assert.NotEqual(Vector3.zero, CameraScript.rotBobbleOffsetLerp);
    }

    [Fact]
    public void C4ExplodesWhenTheBeepAfterTheTriggerEnds()
    {
        Join();
        Spawn("Spawn C4");
        Do("press Fire1", "release Fire1");
        // Placing the C4 takes it out of the hand.
        Assert.Null(Held);
        Do("move Wallcharge(Clone) 0 1 19", "press Trigger C4", "release Trigger C4", "frames 170");
        // 170 frames after the trigger it is still beeping and the player is unhurt. Within 15
        // more frames it is gone and has cost 20 to 30 health.
        Assert.True(Get<C4Script>("Wallcharge(Clone)").timing);
        Assert.Equal(100f, GameManager.playerHealth);
        Do("frames 15");
        Assert.Null(Find("Wallcharge(Clone)"));
        Assert.InRange(GameManager.playerHealth, 70f, 80f);
    }

    [Fact]
    public void GravityGunHoldsTheCrateScrollsItAwayAndFlingsIt()
    {
        Join();
        BecomeAdmin();
        Spawn("Spawn gravity gun");
        Face("Crate");
        Transform crate = Find("Crate").transform;
        Transform camera = GameManager.playerCamera.transform;
        float distance = Vector3.Distance(camera.position, crate.position);
        Do("press Fire1", "lookat PlayerPrefab(Clone) \"Vehicle Kiosk\"", "frames 60");
        // Turning toward the kiosk carries the crate along. It stays on the camera's forward line
        // at the grab distance, within 0.05.
        Assert.True(Vector3.Distance(camera.position + camera.forward * distance, crate.position) < 0.05f);
        Do("axis Mouse ScrollWheel 2", "axis Mouse ScrollWheel 0", "frames 60");
        // A scroll of 2 pushes the crate 2 units farther, checked to one decimal.
        Assert.Equal(distance + 2, Vector3.Distance(camera.position, crate.position), 1);
        Do("axis Mouse ScrollWheel 2", "axis Mouse ScrollWheel 0", "release Fire1", "frames 1");
        // Letting go flings the crate along the camera's forward line at more than 5.
        Assert.True(Dot(crate.rigidbody.velocity, camera.forward) > 5f);
    }

    [Fact]
    public void FlashlightToggleBandageHealsLaserDotMarksTheHitAndKeyWorksOnlyItsDoor()
    {
        Join();
        BecomeAdmin();
        Spawn("Spawn small Litemag");
        GameObject spotlight = Held.GetComponent<FlashlightScript>().spotlight;
        // Each Fire1 toggles the spotlight.
        Press("Fire1");
        Assert.True(spotlight.GetActive());
        Press("Fire1");
        Assert.False(spotlight.GetActive());

        // BackQuote opens the console, the command spawns a bandage, and a second BackQuote closes
        // it.
        Do("key BackQuote", "frames 10");
        Console("/spawn Items/Bandage 0,0,1 true");
        Do("key BackQuote");
        Face("Bandage(Clone)");
        Press("Use");
        GameObject bandage = Held;
        GameManager.playerHealth = 50;
        GameManager.playerBleeding = true;
        Press("Fire1");
        // The expected 75 − bleedRate / 60 is 50 plus the bandage's 25, less one frame of
        // bleeding.
        Assert.Equal(75f - GameManager.bleedRate / 60, GameManager.playerHealth, 3);
        Assert.False(GameManager.playerBleeding);
        Assert.True(bandage == null);

        Spawn("Spawn AR15");
        Transform muzzle = Held.GetComponent<GunScript>().muzzle.transform;
        Do("frames 30");
        Vector3 dot = Find("LaserDot(Clone)").transform.position;
        // The laser dot lands at z = 2 and matches the muzzle's x to two decimals.
        Assert.Equal(2f, dot.z, 3);
        Assert.Equal(muzzle.position.x, dot.x, 2);

        BuyCornerShop();
        DoorScript door = Get<DoorScript>("Shop Door");
        // The key bought with the shop carries the shop door's id.
        Assert.Equal(door.id, Held.GetComponent<KeyScript>().id);
        Face("Shop Door");
        // Fire1 at the key's own door toggles its lock on each press.
        Press("Fire1");
        Assert.False(door.locked);
        Press("Fire1");
        Assert.True(door.locked);
        Do("move PlayerPrefab(Clone) 37 1 38");
        Face("Car Lot Door");
        // The same key leaves a different door locked.
        Press("Fire1");
        Assert.True(Get<DoorScript>("Car Lot Door").locked);
    }

    [Fact]
    public void InventoryPutsAwayTakesOutAndSwapsKeepingTheKeysDoorId()
    {
        Join();
        BuyCornerShop();
        string id = Get<DoorScript>("Shop Door").id;
        // Slot 2 is index 1. Pressing 2 with the inventory open stores the held key there and
        // empties the hand.
        Do("press Inventory", "release Inventory", "key Alpha2");
        Assert.Equal("Key", InventoryScript.slots[1, 0]);
        Assert.True(Held == null);
        Spawn("Spawn small Litemag");
        // With the Litemag held, 2 swaps: the Litemag goes in and the key comes back out with its
        // door id.
        Do("key Alpha2");
        Assert.Equal("LightmagSmall", InventoryScript.slots[1, 0]);
        Assert.Equal(id, Held.GetComponent<KeyScript>().id);
        // Pressing 6 twice stores the key in the empty sixth slot and takes it out again, so the
        // slot ends empty and the id survives.
        Do("key Alpha6", "key Alpha6");
        Assert.Null(InventoryScript.slots[5, 0]);
        Assert.Equal(id, Held.GetComponent<KeyScript>().id);
        Assert.Contains("2. Small Litemag", Screen);
    }

    [Fact]
    public void MoneyRulesRejectZeroAndOverdraftFloorFloatsAndChargeInterestOnCredit()
    {
        // Set directly, since there is no Join here.
        GameManager.cash = 100;
        GameManager.bank = 1000;
        Assert.False(GameManager.AddCash(0));
        // Refused: −101 would take the cash below zero, and 0.9 floors to zero. Neither changes
        // the cash.
        Assert.False(GameManager.AddCash(-101));
        Assert.False(GameManager.AddCash(0.9f));
        Assert.Equal(100, GameManager.cash);
        // −0.5 floors to −1, so cash drops to 99 and cashMod records −1.
        Assert.True(GameManager.AddCash(-0.5f));
        Assert.Equal(99, GameManager.cash);
        Assert.Equal(-1, GameManager.cashMod);
        // With interest on, 100 becomes 115 either way: 1000 − 115 = 885, then 885 + 115 = 1000.
        Assert.True(GameManager.AddBank(-100, true));
        Assert.Equal(885, GameManager.bank);
        Assert.True(GameManager.AddBank(100, true));
        Assert.Equal(1000, GameManager.bank);
        // −900 becomes −1035, more than the 1000 held, so it is refused. 0.5 floors to zero and is
        // refused too.
        Assert.False(GameManager.AddBank(-900, true));
        Assert.False(GameManager.AddBank(0.5f, false));
        Assert.Equal(1000, GameManager.bank);
        // The results fit flooring the amount, adding 15% and flooring again: 10.9 → 10 → 11.5 →
        // 11, and −10 → −11.5 → −12.
        Assert.Equal(11, GameManager.Interest(10));
        Assert.Equal(-12, GameManager.Interest(-10));
        Assert.Equal(11, GameManager.Interest(10.9f));
    }

    [Fact]
    public void InventorySlotWithNothingToDoLogsAndAnUnknownItemStaysStored()
    {
        Join();
        // Slot 4 and the hand are both empty, so nothing moves and only a log line results.
        Do("press Inventory", "release Inventory", "key Alpha4");
        Assert.Contains("[Log] s is null and item is null", Log);
        Assert.Null(InventoryScript.slots[3, 0]);
        Spawn("Spawn pistol");
        // The pistol is stored as Pistol in slot index 2, but taking it out fails with an error.
        // The item stays stored and the hand stays empty.
        Do("key Alpha3", "key Alpha3");
        Assert.Contains("[Error] InventoryScript.TakeOutItem(): item not found!", Log);
        Assert.Equal("Pistol", InventoryScript.slots[2, 0]);
        Assert.True(Held == null);
    }
}
