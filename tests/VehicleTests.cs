/*
 * Plays the game through its input and console commands to check vehicle behaviour. Each test
 * joins a room and spawns a car or helicopter from the kiosk, or a plane or boat by admin console.
 * It boards the vehicle, drives it with axis and key commands, and reads back fields on the
 * vehicle's components. Ownership is switched by setting a PhotonView's ownerId to 2 and then back
 * to 1, so the same scene also plays a copy the local player does not own. Count finds wreck
 * effects by object name and compares how many there are before and after.
 */
using UnityEngine;
using Xunit;

/// <summary>Jobs 27 to 31: entering and leaving vehicles, the car, helicopter, plane and boat; the rules of GetInCar's seats.</summary>
public class VehicleTests : Play
{
    /// <summary>Joins and spawns a car or helicopter at the vehicle kiosk ("Spawn Car", "Spawn Helicopter").</summary>
    static void KioskSpawn(string button)
    {
        Join();
        Face("Vehicle Kiosk");
        Press("Use");
        Do("click " + button, "click Close", "frames 2");
    }

    /// <summary>Joins as admin, walks to an open spot and spawns the prefab by console 5 units ahead.</summary>
    static void ConsoleSpawn(string prefab)
    {
        Join();
        BecomeAdmin();
        // The player is moved to an open spot before the console opens, and the same spot is used
        // again when boarding the plane and the boat.
        Do("move PlayerPrefab(Clone) 0 1 -20", "frames 20", "key BackQuote", "frames 10");
        Console("/spawn " + prefab + " 0,-1,5 true");
        Do("key BackQuote");
    }

    /// <summary>Walks the player to the spot, faces the vehicle and uses it.</summary>
    static void Board(string vehicle, string x, string y, string z)
    {
        Do("move PlayerPrefab(Clone) " + x + " " + y + " " + z);
        Face(vehicle);
        Press("Use");
    }

    /// <summary>One collision with the ground that touches the vehicle's body at two points.</summary>
    static void CollideAtTwoPoints(Component vehicle, float speed)
    {
        // Both contact points are this one value, and each names the vehicle's own collider as the
        // one that was hit.
        ContactPoint contact = new ContactPoint { thisCollider = vehicle.collider };
        // The relative velocity is speed straight up. The tests expect the car and the plane to
        // lose only speed once, not once for each point.
        vehicle.gameObject.SendMessage("OnCollisionEnter", new Collision(Find("Ground").collider, Vector3.up * speed, new ContactPoint[] { contact, contact }));
    }

    static int Count(string name)
    {
        // FindObjectsOfType returns only active objects, so an object that is hidden but not
        // destroyed is not counted.
        return System.Array.FindAll(UnityEngine.Object.FindObjectsOfType(typeof(Transform)), t => t.name == name).Length;
    }

    [Fact]
    public void UseEntersTheDriverSeatAndUseAgainExitsBesideTheCar()
    {
        KioskSpawn("Spawn Car");
        Board("Car(Clone)", "10", "1", "-3.5");
        GetInCar car = Get<GetInCar>("Car(Clone)");
        Assert.True(car.isInCar);
        Assert.True(car.isControlling);
        // Seat 0 is the driver's seat, and a single occupant makes seatsTaken 1.
        Assert.Equal(0, car.seatTaken);
        Assert.Equal(1, car.seatsTaken);
        // While the player is driving, no object named PlayerPrefab(Clone) can be found.
        Assert.Null(Find("PlayerPrefab(Clone)"));
        Assert.True(Get<CarController>("Car(Clone)").startup.isPlaying);

        Press("Use");
        Do("frames 2");
        Assert.False(car.isInCar);
        Assert.False(car.isBeingControlled);
        Assert.Equal(0, car.seatsTaken);
        // After leaving, the player stands 2 units up and 4 units along world z from the car's
        // position, and the driver's camPosSeat entry reads 0 again.
        Assert.Equal(0, car.camPosSeat[0]);
        Assert.Equal(car.transform.position + new Vector3(0, 2, 4), GameManager.player.transform.position);
        Assert.True(GameManager.player.GetComponent<PlayerCreated>().isPlayer);
        Face("Car(Clone)");
        Press("Use");
        Assert.True(car.isInCar);
    }

    [Fact]
    public void CarDrivesBrakesReversesSteersHonksLightsCrashesBurnsExplodesAndIsUpgradedAndFixed()
    {
        KioskSpawn("Spawn Car");
        // Time 0 is midnight, so the car's front lights are expected to be on.
        DaylightCycle.time = 0;
        Board("Car(Clone)", "10", "1", "-3.5");
        CarController car = Get<CarController>("Car(Clone)");
        Do("axis Vertical 1", "axis Horizontal 1", "press Horn", "frames 5");
        // At full throttle each rear wheel gets 1500 torque with no brake, and each front wheel
        // steers 25 degrees at full Horizontal input.
        Assert.Equal(1500, car.wheelRR.motorTorque);
        Assert.Equal(1500, car.wheelRL.motorTorque);
        Assert.Equal(0, car.wheelRR.brakeTorque);
        Assert.Equal(25, car.wheelFR.steerAngle);
        Assert.Equal(25, car.wheelFL.steerAngle);
        Assert.True(car.horn.volume > 0.99f);
        Assert.True(car.frontLights[0].GetActive());
        car.rigidbody.velocity = car.transform.forward * 5;
        // While the car moves forward at 5, Vertical -1 brakes at 50 instead of reversing. Once
        // velocity is zero, the same input reverses at -1000 torque.
        Do("axis Vertical -1", "frames 1");
        Assert.Equal(0, car.wheelRR.motorTorque);
        Assert.Equal(50, car.wheelRR.brakeTorque);
        car.rigidbody.velocity = Vector3.zero;
        Do("release Horn", "frames 5");
        Assert.Equal(-1000, car.wheelRR.motorTorque);
        Assert.True(car.horn.volume < 0.01f);
        Do("axis Vertical 0", "frames 3");
        Assert.Equal(0, car.wheelRR.motorTorque);
        // With no throttle, a brake torque of 10 is held.
        Assert.Equal(10, car.wheelRR.brakeTorque);

        Do("collide Car(Clone) Ground 20");
        // A hit at 20 takes health from 100 to 80, and the two-point hit at 10 then takes it to
        // 70.
        Assert.Equal(80, car.health);
        Assert.True(car.crash.isPlaying);
        CollideAtTwoPoints(car, 10);
        Assert.Equal(70, car.health);
        // On a player's copy that is not the car's owner, the owner's damage is awaited.
        car.photonView.ownerId = 2;
        Do("collide Car(Clone) Ground 20");
        Assert.Equal(70, car.health);
        car.photonView.ownerId = 1;
        // A hit at 100 sets the engine on fire. The explosion debris only appears between 10 and
        // 25 frames after the hit.
        Do("collide Car(Clone) Ground 100", "frames 10");
        Assert.True(car.engineFire.isPlaying);
        Assert.Null(Find("ExplosionDebris(Clone)"));
        Do("frames 15");
        Assert.NotNull(Find("ExplosionDebris(Clone)"));

        car.photonView.RPC("SetSpeedUpgrade", PhotonTargets.AllBuffered, 1);
        // At level 1, GetSpeedUpgradeCost is 6000. Asking for level 9 leaves speedUpgrade at 2.
        Assert.Equal(6000, car.GetSpeedUpgradeCost());
        car.photonView.RPC("SetSpeedUpgrade", PhotonTargets.AllBuffered, 9);
        Assert.Equal(2, car.speedUpgrade);
        car.photonView.RPC("FixCar", PhotonTargets.AllBuffered);
        Assert.Equal(100, car.health);
        Assert.False(car.engineFire.isPlaying);
        Do("axis Vertical 1", "frames 3");
        // After the upgrade, full throttle gives 2600 instead of 1500.
        Assert.Equal(2600, car.wheelRR.motorTorque);
        // A fixed car smokes and explodes again.
        Do("collide Car(Clone) Ground 75");
        Assert.True(car.engineSmoke.isPlaying);
        int debris = Count("ExplosionDebris(Clone)");
        Do("collide Car(Clone) Ground 30", "frames 25");
        Assert.True(Count("ExplosionDebris(Clone)") > debris);
    }

    [Fact]
    public void HelicopterSpoolsUpLiftsLosesBladesAndCrashes()
    {
        KioskSpawn("Spawn Helicopter");
        Board("Heli(Clone)", "25", "1.5", "-6");
        HelicopterController heli = Get<HelicopterController>("Heli(Clone)");
        Assert.DoesNotContain("(in GetInCar.Enter)", Log);
        Do("frames 60");
        // After 60 frames the engine pitch is 0.5 and the helicopter has not lifted off. By frame
        // 130 it is climbing.
        Assert.Equal(0.5f, heli.engine.pitch, 2);
        Assert.Equal(0, heli.rigidbody.velocity.y);
        Do("frames 70");
        Assert.True(heli.rigidbody.velocity.y > 0);

        // Touching the ground with a blade removes that blade. It also leaves bladesLeft at 3,
        // puts the helicopter out of control and plays the alarm.
        Do("trigger Blade1 Ground", "frames 2");
        Assert.Equal(3, heli.bladesLeft);
        Assert.True(heli.isOutOfControl);
        Assert.True(heli.alarm.isPlaying);
        Assert.Null(Find("Blade1"));
        // Blade2 is now owned by another player, so its ground touch changes nothing locally.
        Get<PhotonView>("Blade2").ownerId = 2;
        Do("trigger Blade2 Ground");
        Assert.Equal(3, heli.bladesLeft);

        Do("collide Heli(Clone) Ground 30", "frames 2");
        Assert.True(heli.isBroken);
        Assert.True(heli.isRekt);
        // The ground hit at 30 leaves health at 170, breaks and wrecks the helicopter, and spawns
        // both debris and a burnout fire.
        Assert.Equal(170, heli.health);
        Assert.NotNull(Find("ExplosionDebris(Clone)"));
        Assert.NotNull(Find("FireMediumBurnout(Clone)"));

        // A copy that is not the owner's spawns no wreck effects of its own.
        int debris = Count("ExplosionDebris(Clone)");
        heli.photonView.ownerId = 2;
        // hasRekt is cleared so the wreck path runs again, this time as a non-owner. hasRekt is
        // set again, but the counts stay unchanged.
        heli.hasRekt = false;
        Do("collide Heli(Clone) Ground 30", "frames 2");
        Assert.True(heli.hasRekt);
        Assert.Equal(debris, Count("ExplosionDebris(Clone)"));
        Assert.Equal(1, Count("FireMediumBurnout(Clone)"));
    }

    [Fact]
    public void PlaneStartsUpThrustsLiftsBrakesAndCrashes()
    {
        ConsoleSpawn("Vehicles/Plane");
        Board("Plane(Clone)", "0", "1", "-20");
        PlaneController plane = Get<PlaneController>("Plane(Clone)");
        Rigidbody body = plane.rigidbody;
        Assert.True(Get<GetInCar>("Plane(Clone)").isControlling);
        // After 30 frames of throttle the engine is on but the plane has not moved forward. It is
        // only settling downward and holding a brake of 15. The brake is released and forward
        // motion starts by frame 80.
        Do("axis Vertical 1", "frames 30");
        Assert.True(plane.engine.enabled);
        Assert.Equal(0, body.velocity.z);
        Assert.True(body.velocity.y < 0);
        Assert.Equal(15, plane.wheelRR.brakeTorque);
        Do("frames 50");
        Assert.True(body.velocity.z > 0);
        Assert.Equal(0, plane.wheelRR.brakeTorque);

        // Watched by a player whose cursor is free, the plane still follows the pilot's mouse.
        bool locked = UnityEngine.Screen.lockCursor;
        // This client gives up control and frees its cursor, but the controls arrive by RPC and
        // must still turn the plane. Both settings are put back afterwards so the flight can go
        // on.
        Get<GetInCar>("Plane(Clone)").isControlling = false;
        UnityEngine.Screen.lockCursor = false;
        PhotonView.Get(plane).RPC("ControllerRPC", PhotonTargets.All, 1f, 0f, 0f, -1f);
        Do("frames 1");
        Assert.True(body.angularVelocity.magnitude > 0);
        Get<GetInCar>("Plane(Clone)").isControlling = true;
        UnityEngine.Screen.lockCursor = locked;

        Do("frames 300");
        Assert.True(body.velocity.z > 80);
        // At over 80 forward speed, the vertical velocity 60 frames later is expected to be higher
        // than this value.
        float sinking = body.velocity.y;
        Do("frames 60");
        Assert.True(body.velocity.y > sinking);

        Do("axis Vertical -1", "frames 2");
        // At speed, Vertical -1 applies a brake of 40, where the plane held 15 while standing.
        Assert.Equal(40, plane.wheelRR.brakeTorque);
        Do("collide Plane(Clone) Ground 30", "frames 2");
        Assert.True(plane.isBroken);
        Assert.True(plane.isRekt);
        // A hit at 30 leaves 70 health. The two-point hit at 10 then takes it to 60.
        Assert.Equal(70, plane.health);
        Assert.NotNull(Find("ExplosionDebris(Clone)"));
        CollideAtTwoPoints(plane, 10);
        Assert.Equal(60, plane.health);
        int debris = Count("ExplosionDebris(Clone)");
        PhotonView.Get(plane).ownerId = 2;
        Do("collide Plane(Clone) Ground 30");
        Assert.Equal(debris, Count("ExplosionDebris(Clone)"));
    }

    [Fact]
    public void BoatIsPushedAlongItsHeadingTurnsAndFloatsUp()
    {
        ConsoleSpawn("Boat");
        Board("Boat(Clone)", "0", "1", "-20");
        GameObject boat = Find("Boat(Clone)");
        Do("axis Vertical 1", "frames 30");
        Assert.True(boat.rigidbody.velocity.z > 2);
        // Thrust follows the boat's heading along z and adds no sideways x velocity.
        Assert.Equal(0, boat.rigidbody.velocity.x);
        Do("axis Vertical 0", "axis Horizontal 1", "frames 30");
        // Thirty frames of full Horizontal input turn the boat between 10 and 20 degrees of yaw.
        Assert.InRange(boat.transform.eulerAngles.y, 10, 20);

        // The boat is placed deep under water at z 120, where it is expected to rise. The Buoy is
        // expected to stay above -7.
        Do("move Boat(Clone) 0 -9 120", "frames 10");
        Assert.True(boat.rigidbody.velocity.y > 0);
        Assert.True(Find("Buoy").transform.position.y > -7f);
    }

    [Fact]
    public void SeatsTakeNoOneWhenFullIgnoreSeatsOutOfRangeAndAreFreedOnRelease()
    {
        KioskSpawn("Spawn Car");
        GetInCar car = Get<GetInCar>("Car(Clone)");
        car.photonView.RPC("TakeSeat", PhotonTargets.AllBuffered, 1, 0, 1);
        car.photonView.RPC("TakeSeat", PhotonTargets.AllBuffered, 1, 1, 1);
        // This repeats the previous call for seat 1. seatsTaken stays at 2, so taking the same
        // seat twice does not count twice.
        car.photonView.RPC("TakeSeat", PhotonTargets.AllBuffered, 1, 1, 1);
        Assert.Equal(2, car.seatsTaken);
        // Both seats are taken, so Use leaves the player on foot.
        Board("Car(Clone)", "10", "1", "-3.5");
        Assert.False(car.isInCar);
        Assert.NotNull(Find("PlayerPrefab(Clone)"));

        car.photonView.RPC("TakeSeat", PhotonTargets.AllBuffered, 1, 2, 1);
        // Seat 2 and seat -1 are outside the seats, so seatsTaken stays at 2 and no exception is
        // logged from TakeSeat.
        car.photonView.RPC("TakeSeat", PhotonTargets.AllBuffered, -1, -1, 0);
        Assert.Equal(2, car.seatsTaken);
        Assert.DoesNotContain("(in GetInCar.TakeSeat)", Log);

        // Here -1 is passed in the first position and 0 in the third, which frees seat 1 and hides
        // its seat model.
        car.photonView.RPC("TakeSeat", PhotonTargets.AllBuffered, -1, 1, 0);
        Assert.Equal(1, car.seatsTaken);
        Assert.False(car.seatModel[1].GetActive());
        Press("Use");
        Assert.True(car.isInCar);
        // The only free seat is 1, so the player takes it as a passenger and does not control the
        // car. Seat 0's model still shows its occupant.
        Assert.Equal(1, car.seatTaken);
        Assert.False(car.isControlling);
        Assert.True(car.seatModel[0].GetActive());
        Assert.False(car.seatModel[1].GetActive());
    }
}
