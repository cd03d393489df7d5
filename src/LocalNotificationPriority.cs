/// <summary>
/// Two notification priorities: High is 1 and Normal is 2.
/// </summary>
public enum LocalNotificationPriority
{
	High = 1,
	Normal = 2

}
