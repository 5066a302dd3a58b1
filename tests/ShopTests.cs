/*
 * Exercises the shops and interactive objects around the spawn point: buying, earning from and
 * selling businesses, the owner's safe, the shop door and its key, breakable glass, the bank
 * teller, the car dealer, NPC dialogue, the gun store and the vehicle kiosk. Cash is set directly
 * on GameManager before purchases, so prices show up as exact differences in cash, bank and safe
 * contents. Each interaction goes through Face, a Use press and menu clicks, followed by a couple
 * of frames for the result. The later tests check the limits: credit interest, refused purchases,
 * safe capacity, list wrap-around and which hits break glass.
 */
using UnityEngine;
using Xunit;

/// <summary>Jobs 18 to 26: business, safe, doors, glass, bank teller, car dealer, NPC dialogue, gun store, vehicle kiosk; then their rules.</summary>
public class ShopTests : Play
{
    /// <summary>
    /// Name of the spawned player object, used for moves, collisions and lookups.
    /// </summary>
    const string Player = "PlayerPrefab(Clone)";

    /// <summary>Opens the corner shop in front of the spawn point and buys it from the pocket.</summary>
    static void BuyCornerShop()
    {
        // There is no Face call because the shop counter is the object faced right after joining.
        Do("press Use", "release Use", "click Purchase business", "click Pocket ($5000)", "frames 2");
    }

    /// <summary>Spawns an HE grenade, throws it, sets it down at the spot and waits out its fuse.</summary>
    static void ExplodeGrenadeAt(string position)
    {
        Spawn("Spawn HE grenade");
        // The grenade is moved after the throw so that it lies exactly at the given position, and
        // the 320 frames wait out its fuse.
        Do("press Fire1", "release Fire1", "move grenadeHE(Clone) " + position, "frames 320");
    }

    [Fact]
    public void BusinessIsBoughtEarnsHourlyIntoItsSafeAndSellsForThreeQuarters()
    {
        Join();
        GameManager.cash = 6000;
        BuyCornerShop();
        BusinessScript shop = Get<BusinessScript>("Shop Counter");
        DoorScript door = Get<DoorScript>("Shop Door");
        Assert.True(shop.owned);
        // Buying the 5000 shop from the pocket with 6000 leaves 1000 in cash, and the buyer gets a
        // key whose id matches the door's.
        Assert.Equal(1000, GameManager.cash);
        Assert.True(door.owned);
        Assert.Equal("Key(Clone)", GameManager.grabItem.name);
        Assert.Equal(door.id, GameManager.grabItem.GetComponent<KeyScript>().id);

        // Setting the clock just before 9 makes the next frames cross the hour, which pays 250
        // into the shop safe.
        DaylightCycle.time = 8.999f;
        Do("frames 10");
        Assert.Equal(250, Get<ContainerScript>("Shop Safe").stored);

        Do("click Sell business", "frames 2");
        Assert.False(shop.owned);
        Assert.False(door.owned);
        // Selling pays back three quarters of 5000, which is 3750, so cash goes from 1000 to 4750.
        Assert.Equal(4750, GameManager.cash);
    }

    [Fact]
    public void SafeOpensForItsOwnerOnlyTakesAndGivesCashAndClosesWhenWalkingAway()
    {
        Join();
        GameManager.cash = 6000;
        ContainerScript safe = Get<ContainerScript>("Shop Safe");
        Face("Shop Safe");
        // Before the shop is owned, using the safe only marks it as looked at and does not open
        // it.
        Do("press Use", "release Use", "frames 2");
        Assert.True(Get<PlayerCreated>(Player).lookingAtObj);
        Assert.False(safe.isOpenMe);

        Face("Shop Counter");
        BuyCornerShop();
        Do("click Close");
        Face("Shop Safe");
        Do("press Use", "release Use", "frames 2");
        Assert.True(safe.isOpenMe);
        // Depositing 300 from 1000 in cash gives a safe of 300 and cash of 700. Withdrawing 100
        // then gives 200 and 800.
        Do("field 1 300", "click Deposit", "frames 2");
        Assert.Equal(300, safe.stored);
        Assert.Equal(700, GameManager.cash);
        Do("field 1 100", "click Withdraw", "frames 2");
        Assert.Equal(200, safe.stored);
        Assert.Equal(800, GameManager.cash);

        // Walking nine units away closes the safe and its panel.
        Do("move " + Player + " 9 1 0", "frames 2");
        Assert.False(safe.isOpenMe);
        Assert.False(safe.isOpen);
        Assert.DoesNotContain("[Deposit]", Screen);
    }

    [Fact]
    public void DoorIsLockedUnlockedByItsKeyAndBrokenOpenByAnExplosion()
    {
        Join();
        GameManager.cash = 6000;
        DoorScript door = Get<DoorScript>("Shop Door");
        BuyCornerShop();
        Do("click Close");
        Face("Shop Door");
        Assert.True(door.locked);
        // Firing with the key in hand toggles the lock, and the door is movable only while it is
        // unlocked.
        Press("Fire1");
        Do("frames 2");
        Assert.False(door.locked);
        Assert.False(door.rigidbody.isKinematic);
        Press("Fire1");
        Do("frames 2");
        Assert.True(door.locked);
        Assert.True(door.rigidbody.isKinematic);

        // The player moves away before the grenade is placed beside the door. The blast removes
        // the grenade and unlocks the door.
        Do("move " + Player + " -40 1 0");
        ExplodeGrenadeAt("-2.2 1 1");
        Assert.Null(Find("grenadeHE(Clone)"));
        Assert.False(door.locked);
    }

    [Fact]
    public void GlassBreaksOnImpactAndInAnExplosionAndIsRepairedOnLeavingTheRoom()
    {
        Join();
        GlassScript glass = Get<GlassScript>("Window");
        // A crate impact at 5 breaks the window and hides its glass piece.
        Do("collide Window Crate 5", "frames 2");
        Assert.True(glass.isBroken);
        Assert.False(glass.glass.GetActive());

        // Leaving the room restores the window.
        Do("press Pause", "release Pause", "click Quit", "frames 5");
        Assert.False(PhotonNetwork.inRoom);
        Assert.False(glass.isBroken);
        Assert.True(glass.glass.GetActive());

        Do("click Join", "frames 30", "move " + Player + " -40 1 0");
        ExplodeGrenadeAt("4 1.5 5");
        Assert.True(glass.isBroken);
    }

    [Fact]
    public void BankTellerDepositsAndWithdraws()
    {
        Join();
        GameManager.cash = 1000;
        Face("Bank Teller");
        // The bank starts at 10000 here. Depositing 400 from 1000 in cash gives 600 and 10400, and
        // Deposit all moves the rest, leaving 11000 in the bank.
        Do("press Use", "release Use", "frames 2", "click Deposit", "field 1 400", "click Deposit", "frames 2");
        Assert.Equal(600, GameManager.cash);
        Assert.Equal(10400, GameManager.bank);
        Do("click Deposit all", "frames 2");
        Assert.Equal(0, GameManager.cash);
        Assert.Equal(11000, GameManager.bank);

        // Withdrawing 250 gives 250 and 10750, and Withdraw all moves everything back to cash.
        Do("click Back", "click Withdraw", "field 1 250", "click Withdraw", "frames 2");
        Assert.Equal(250, GameManager.cash);
        Assert.Equal(10750, GameManager.bank);
        Do("click Withdraw all", "frames 2");
        Assert.Equal(11000, GameManager.cash);
        Assert.Equal(0, GameManager.bank);

        // A negative amount moves no money either way.
        Do("field 1 -20000", "click Withdraw", "click Back", "click Deposit", "field 1 -500", "click Deposit", "frames 2");
        Assert.Equal(11000, GameManager.cash);
        Assert.Equal(0, GameManager.bank);
    }

    [Fact]
    public void CarDealerSellsTheChosenCarPaysTheLotItsShareAndEndsOnCancelOrWalkingAway()
    {
        Join();
        GameManager.cash = 40000;
        Do("move " + Player + " 40 1 38");
        Face("Used Car Lot");
        // The dealer sale can pay into the lot's safe because the lot is owned. Its 40000 price
        // uses up all the cash.
        Do("press Use", "release Use", "click Purchase business", "click Pocket ($40000)", "frames 2", "click Close");
        Assert.True(Get<BusinessScript>("Used Car Lot").owned);

        Do("move " + Player + " 0 1 0");
        Face("Car Dealer");
        Do("press Use", "release Use", "frames 2");
        Assert.Contains("Family car - $15,000", Screen);
        Do("click ->", "frames 2");
        Assert.Contains("Folks' Swaggin' Bunny - $22,000", Screen);
        Do("click Purchase", "click Pocket ($22000)", "frames 2");
        // With 0 in cash after buying the lot, the 22000 car is refused and nothing spawns.
        Assert.Contains("You don't have enough money to purchase this.", Screen);
        Assert.Null(Find("FolksSwagginBunny(Clone)"));
        GameManager.cash = 23000;
        // From 23000 in cash the car leaves 1000. It appears at (10, 0, 8), and the lot's safe
        // gets 2200, a tenth of the price.
        Do("click OK", "click Purchase", "click Pocket ($22000)", "frames 2");
        Assert.Equal(1000, GameManager.cash);
        Assert.Equal(new Vector3(10, 0, 8), Find("FolksSwagginBunny(Clone)").transform.position);
        Assert.Equal(2200, Get<ContainerScript>("Car Lot Safe").stored);
        Assert.DoesNotContain("[Purchase]", Screen);

        // Cancel ends the dialogue and relocks the cursor.
        Do("press Use", "release Use", "frames 2", "click Cancel", "frames 2");
        Assert.DoesNotContain("[Purchase]", Screen);
        Assert.False(GameManager.isTalkingToNPC);
        Assert.True(UnityEngine.Screen.lockCursor);

        Do("press Use", "release Use", "frames 2");
        Assert.Contains("[Purchase]", Screen);
        // Moving the player to (0, 1, -3) also ends the dialogue.
        Do("move " + Player + " 0 1 -3", "frames 2");
        Assert.DoesNotContain("[Purchase]", Screen);
        Assert.False(GameManager.isTalkingToNPC);
    }

    [Fact]
    public void OldManSaysHisLineUntilClosed()
    {
        Join();
        Face("Old Man");
        Do("press Use", "release Use", "frames 2");
        Assert.Contains("Nice day for business, isn't it?", Screen);
        Do("click Close", "frames 2");
        Assert.DoesNotContain("Nice day for business", Screen);
        Assert.True(UnityEngine.Screen.lockCursor);

        // Enabled with no player object, it falls back to the player and starts the dialogue again.
        EnableNPC npc = Get<EnableNPC>("Old Man");
        // With playerObj cleared, enabling the NPC still finds the player, reopens the dialogue
        // and disables the component again.
        npc.playerObj = null;
        npc.enabled = true;
        Do("frames 2");
        Assert.Contains("Nice day for business, isn't it?", Screen);
        Assert.False(npc.enabled);
    }

    [Fact]
    public void GunStoreShowsTheItemAndSellsItIntoTheHand()
    {
        Join();
        GameManager.cash = 1000;
        Face("Gun Counter");
        Do("press Use", "release Use", "frames 2");
        Assert.Contains("Name: Mac 10", Screen);
        Assert.Contains("Type: SMG", Screen);
        Assert.Contains("Price: $900", Screen);
        // Buying the 900 gun with 1000 leaves 100, puts the gun in hand and closes the store
        // panel.
        Do("click Purchase weapon", "click Pocket ($900)", "frames 2");
        Assert.Equal(100, GameManager.cash);
        Assert.Equal("Mac10(Clone)", GameManager.grabItem.name);
        Assert.DoesNotContain("Name: Mac 10", Screen);
    }

    [Fact]
    public void VehicleKioskSpawnsOneCarAndOneHelicopterThenGivesThePlayerBack()
    {
        Join();
        Face("Vehicle Kiosk");
        Do("press Use", "release Use", "frames 2");
        // While the kiosk is open, the player object is not found, because FindObjectsOfType skips
        // inactive objects. The pause menu also stays hidden.
        Assert.Null(Find(Player));
        Assert.DoesNotContain("[Resume]", Screen);
        // The second car click adds no car: carNum stays at 1 and only one CarController exists.
        Do("click Spawn Car", "click Spawn Car", "click Spawn Helicopter", "frames 2");
        Assert.Equal(new Vector3(10, 0, 0), Find("Car(Clone)").transform.position);
        Assert.Equal(new Vector3(25, 0, 0), Find("Heli(Clone)").transform.position);
        Assert.Equal(1, GameManager.carNum);
        Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(CarController)));

        Do("click Close", "frames 2");
        Assert.True(Find(Player).GetActive());
        // Closing removes the kiosk camera and brings the player back.
        Assert.Null(Find("Kiosk Camera"));
        Assert.True(UnityEngine.Screen.lockCursor);
    }

    [Fact]
    public void BusinessBoughtOnCreditCostsInterestAndSellsForThreeQuarters()
    {
        Join();
        // The credit price is 5750, against 5000 from the pocket, and it is charged to the bank:
        // 10000 - 5750 = 4250.
        Do("press Use", "release Use", "click Purchase business", "click Credit ($5750)", "frames 2");
        Assert.True(Get<BusinessScript>("Shop Counter").owned);
        Assert.Equal(4250, GameManager.bank);
        Do("click Sell business", "frames 2");
        Assert.False(Get<BusinessScript>("Shop Counter").owned);
        // The sale still pays three quarters of the 5000 pocket price, 3750, so cash plus bank
        // rises by exactly that.
        Assert.Equal(4250 + 3750, GameManager.cash + GameManager.bank);
    }

    [Fact]
    public void BusinessShowsItsOwnProfitPerItem()
    {
        Join();
        Press("Use");
        // The shop shows its own 25% profit per item, both in the description and in the stats
        // line.
        Assert.Contains("yield 25% of the purchased food's price", Screen);
        Assert.Contains("Profit per item: 25%", Screen);
    }

    [Fact]
    public void BusinessIsNotBoughtWithTooLittleCashOrCredit()
    {
        Join();
        // 4999 in cash is one short of the pocket price, and 5000 in the bank is short of the 5750
        // credit price.
        GameManager.cash = 4999;
        GameManager.bank = 5000;
        BusinessScript shop = Get<BusinessScript>("Shop Counter");
        BuyCornerShop();
        Assert.Contains("You don't have enough money to purchase this.", Screen);
        Assert.False(shop.owned);
        Assert.Equal(4999, GameManager.cash);
        Do("click OK", "click Purchase business", "click Credit ($5750)", "frames 2");
        Assert.Contains("You don't have enough money to purchase this.", Screen);
        Assert.False(shop.owned);
        Assert.Equal(5000, GameManager.bank);
        Assert.False(Get<DoorScript>("Shop Door").owned);
        // A refused purchase gives no door ownership and hands out no key.
        Assert.Null(GameManager.grabItem);
    }

    [Fact]
    public void SafeDepositIsCappedByCashAndByFreeCapacity()
    {
        Join();
        GameManager.cash = 6000;
        BuyCornerShop();
        Do("click Close");
        Face("Shop Safe");
        Do("press Use", "release Use", "frames 2");
        ContainerScript safe = Get<ContainerScript>("Shop Safe");

        // Deposits are capped by cash: asking for 5000 with 1000 in cash moves 1000.
        Do("field 1 5000", "click Deposit", "frames 2");
        Assert.Equal(1000, safe.stored);
        Assert.Equal(0, GameManager.cash);

        GameManager.cash = 150000;
        // Deposits are also capped by the 100000 capacity. With 1000 already stored, only 99000 of
        // the 120000 moves, which leaves 51000 in cash.
        Do("field 1 120000", "click Deposit", "frames 2");
        Assert.Equal(100000, safe.stored);
        Assert.Equal(51000, GameManager.cash);

        Do("field 1 2000", "click Withdraw", "frames 2");
        Assert.Equal(98000, safe.stored);
        GameManager.cash = 1500;
        // After the withdrawal to 98000, 1500 in cash caps the deposit at 1500, giving 99500. Then
        // 3000 in cash meets only 500 of free space, which leaves 2500.
        Do("field 1 5000", "click Deposit", "frames 2");
        Assert.Equal(99500, safe.stored);
        Assert.Equal(0, GameManager.cash);
        GameManager.cash = 3000;
        Do("field 1 5000", "click Deposit", "frames 2");
        Assert.Equal(100000, safe.stored);
        Assert.Equal(2500, GameManager.cash);
    }

    [Fact]
    public void CarDealerWrapsAroundBothWays()
    {
        Join();
        Face("Car Dealer");
        // From the first car, <- wraps to Folks' Swaggin' Bunny, and -> from there wraps back to
        // the family car.
        Do("press Use", "release Use", "frames 2", "click <-", "frames 2");
        Assert.Contains("Folks' Swaggin' Bunny - $22,000", Screen);
        Do("click ->", "frames 2");
        Assert.Contains("Family car - $15,000", Screen);
    }

    [Fact]
    public void GlassIgnoresSlowHitsItemsAndPlayersUnlessPlayersMayBreakIt()
    {
        Join();
        GlassScript glass = Get<GlassScript>("Window");
        Spawn("Spawn pistol");
        glass.playerCanBreak = false;
        // A crate at speed 2 is too slow to break the window. With playerCanBreak off, neither a
        // held item nor the player at speed 20 breaks it.
        Do("collide Window Crate 2", "collide Window Pistol(Clone) 20", "collide Window " + Player + " 20", "frames 2");
        Assert.False(glass.isBroken);
        glass.playerCanBreak = true;
        Do("collide Window " + Player + " 20", "frames 2");
        Assert.True(glass.isBroken);
    }
}
