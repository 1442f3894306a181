/// <summary>
/// Holds the achievement API names twice, as strings and as an enum, in the same order, so an
/// APIName value cast to int indexes its own string in apiNameStrArray; an added entry must go into
/// both at the same position.
/// </summary>
public class AchievementsList
{
public static readonly string[] apiNameStrArray = new string[]
{
	"ACH_Clear_Opening",
	"ACH_Clear_Stage1_1",
	
	"ACH_Clear_Stage_Office1",
	"ACH_Clear_Stage_Office2",
	"ACH_Clear_Stage_Penthouse",
	
	"ACH_Clear_FirstEnding",
	"ACH_Clear_SecondEnding",

	"ACH_Get_Pipewrench",
	"ACH_Get_Shotgun",
	"ACH_Get_Pistol",
	"ACH_Get_Flashlight",
	
	"ACH_Collect_RandellMemo",
};

public enum APIName
{
	ACH_Clear_Opening,
	ACH_Clear_Stage1_1,
	
	ACH_Clear_Stage_Office1,
	ACH_Clear_Stage_Office2,
	ACH_Clear_Stage_Penthouse,
	
	ACH_Clear_FirstEnding,
	ACH_Clear_SecondEnding,

	ACH_Get_Pipewrench,
	ACH_Get_Shotgun,
	ACH_Get_Pistol,
	ACH_Get_Flashlight,
	
	ACH_Collect_RandellMemo,	
}

}
