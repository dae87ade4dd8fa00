/// <summary>
/// One entry of an Info_ShowInfo list. Only named as a type here.
/// </summary>
[System.Serializable]
public class ShowDta_EventKey
{
}
