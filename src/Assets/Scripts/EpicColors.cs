/*
 * A fixed palette of static Colors built from 0–255 Color32 values, mapped to and from the
 * EpicColor enum. colorDictionary and AllColors hold the same 29 colours. AvailableColors is that
 * set minus DamageRed, LightPink and LightGreen, and StartingColors is a 12-colour subset of
 * AvailableColors. The three Power colours are in none of these collections.
 */
using UnityEngine;
using System.Collections.Generic;

public class EpicColors
{
	/// <summary>
	/// Each Color32 converts to a Color with every channel divided by 255, so DamageRed (210, 0, 0,
	/// 255) becomes about (0.824, 0, 0, 1).
	/// </summary>
	public static Color DamageRed = new Color32(210, 0, 0, 255);
	public static Color StickmanGray = new Color32(93, 73, 68, 255);
	public static Color Brown = new Color32(195, 118, 73, 255);
	public static Color Peach = new Color32(235, 168, 108, 255);
	public static Color LightPeach = new Color32(255, 212, 174, 255);
	public static Color AirForceBlue = new Color32(88, 141, 161, 255);
	public static Color BlizzardBlue = new Color32(156, 217, 240, 255);
	public static Color Purple = new Color32(96, 42, 147, 255);
	public static Color LightPurple = new Color32(141, 51, 226, 255);
	public static Color HunterGreen = new Color32(117, 191, 18, 255);
	public static Color LightHunterGreen = new Color32(206, 235, 149, 255);
	public static Color DarkTurqoise = new Color32(88, 144, 137, 255);
	public static Color LightTurquoise = new Color32(143, 219, 209, 255);
	public static Color DarkRed = new Color32(171, 78, 77, 255);
	public static Color LightRed = new Color32(226, 69, 65, 255);
	public static Color Pink = new Color32(220, 80, 163, 255);
	public static Color LightPink = new Color32(255, 146, 211, 255);
	public static Color Orange = new Color32(225, 106, 35, 255);
	public static Color OrangeYellow = new Color32(255, 197, 86, 255);
	public static Color Yellow = new Color32(255, 233, 114, 255);
	public static Color LightYellow = new Color32(255, 253, 114, 255);
	public static Color DarkGray = new Color32(92, 92, 92, 255);
	public static Color Gray = new Color32(122, 122, 122, 255);
	public static Color LightGray = new Color32(171, 171, 171, 255);
	public static Color White = new Color32(243, 242, 227, 255);
	public static Color DarkBlue = new Color32(88, 117, 161, 255);
	public static Color Blue = new Color32(136, 172, 227, 255);
	public static Color Green = new Color32(70, 148, 64, 255);
	public static Color LightGreen = new Color32(131, 225, 124, 255);

	public static Color PowerGreen = new Color32(85, 255, 0, 255);
	public static Color PowerBlue = new Color32(34, 153, 221, 255);
	public static Color PowerOrange = new Color32(255, 153, 0, 255);

	/// <summary>
	/// Static fields initialize in text order, so these collections copy the colour values above as
	/// they are at that moment. Assigning a new value to one of those fields later does not change
	/// the entries here.
	/// </summary>
	public static Dictionary<EpicColor, Color> colorDictionary = new Dictionary<EpicColor, Color>() 
	{
		{EpicColor.AirForceBlue,AirForceBlue},
		{EpicColor.BlizzardBlue,BlizzardBlue},
		{EpicColor.Blue,Blue},
		{EpicColor.Brown,Brown},
		{EpicColor.DamageRed,DamageRed},
		{EpicColor.DarkBlue,DarkBlue},
		{EpicColor.DarkGray, DarkGray},
		{EpicColor.DarkRed,DarkRed},
		{EpicColor.DarkTurqoise,DarkTurqoise},
		{EpicColor.Gray,Gray},
		{EpicColor.Green,Green},
		{EpicColor.HunterGreen,HunterGreen},
		{EpicColor.LightGray,LightGray},
		{EpicColor.LightGreen,LightGreen},
		{EpicColor.LightHunterGreen,LightHunterGreen},
		{EpicColor.LightPeach,LightPeach},
		{EpicColor.LightPink,LightPink},
		{EpicColor.LightPurple,LightPurple},
		{EpicColor.LightRed,LightRed},
		{EpicColor.LightTurquoise,LightTurquoise},
		{EpicColor.LightYellow,LightYellow},
		{EpicColor.Orange,Orange},
		{EpicColor.OrangeYellow,OrangeYellow},
		{EpicColor.Peach,Peach},
		{EpicColor.Pink,Pink},
		{EpicColor.Purple,Purple},
		{EpicColor.StickmanGray,StickmanGray},
		{EpicColor.White,White},
		{EpicColor.Yellow,Yellow}
	};

	/// <summary>
	/// Holds plain Color values with no enum keys; converting between a colour and its enum goes
	/// through colorDictionary.
	/// </summary>
	public static List<Color> AllColors = new List<Color>() 
	{
		DamageRed,
		StickmanGray,
		Brown,
		Peach,
		LightPeach,
		AirForceBlue,
		BlizzardBlue,
		Purple,
		LightPurple,
		HunterGreen,
		LightHunterGreen,
		DarkTurqoise,
		LightTurquoise,
		DarkRed,
		LightRed,
		Pink,
		LightPink,
		Orange,
		OrangeYellow,
		Yellow,
		LightYellow,
		DarkGray,
		Gray,	
		LightGray,
		White,
		DarkBlue,
		Blue,
		Green,
		LightGreen
	};

	public static List<EpicColor> AvailableColors = new List<EpicColor>()
	{
		EpicColor.StickmanGray,
		EpicColor.Brown,
		EpicColor.Peach,
		EpicColor.LightPeach,
		EpicColor.AirForceBlue,
		EpicColor.BlizzardBlue,
		EpicColor.Purple,
		EpicColor.LightPurple,
		EpicColor.HunterGreen,
		EpicColor.LightHunterGreen,
		EpicColor.DarkTurqoise,
		EpicColor.LightTurquoise,
		EpicColor.DarkRed,
		EpicColor.LightRed,
		EpicColor.Pink,
		EpicColor.Orange,
		EpicColor.OrangeYellow,
		EpicColor.Yellow,
		EpicColor.LightYellow,
		EpicColor.DarkGray,
		EpicColor.Gray,	
		EpicColor.LightGray,
		EpicColor.White,
		EpicColor.DarkBlue,
		EpicColor.Blue,
		EpicColor.Green
	};

	public static List<EpicColor> StartingColors = new List<EpicColor>()
	{
		EpicColor.StickmanGray,
		EpicColor.Brown,
		EpicColor.Peach,
		EpicColor.LightPurple,
		EpicColor.LightRed,
		EpicColor.Pink,
		EpicColor.Orange,
		EpicColor.Yellow,		
		EpicColor.Gray,	
		EpicColor.White,
		EpicColor.Blue,
		EpicColor.Green
	};

	public static Color GetColorFromEnum(EpicColor colorEnum)
	{
		Color outColor;
		// An enum with no entry, such as EpicColor.None, gives Unity's pure Color.white, not the
		// palette's off-white White (243, 242, 227).
		if(colorDictionary.TryGetValue(colorEnum, out outColor))
		{
			return outColor;
		}
		return Color.white;
	}

	public static EpicColor GetEnumFromColor(Color color)
	{
		// A linear scan that returns the first key whose colour equals the argument. A colour
		// outside the dictionary, including any Power colour, logs a warning and gives
		// EpicColor.None.
		foreach(KeyValuePair<EpicColor, Color> entry in colorDictionary)
		{
			if(entry.Value == color) 
			{
				return entry.Key;
			}
		}
		Debug.LogWarning("Color not found");

		return EpicColor.None;
	}
}
