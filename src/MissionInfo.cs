using UnityEngine;

/// <summary>Mission text parts ("u" starts a sentence, "l" goes inside one) and the current mission.</summary>
public static class MissionInfo
{
	public static string uGoToThe = "Go to the ";
	public static string lUsedCarLot = "used car lot";
	public static string lGetA = "get a ";
	public static string lCar = "car";

	public static string mission = string.Empty;

	public static void SetMission(string m)
	{
		mission = m;
		GameManager.uiPart.Play();
	}
}
