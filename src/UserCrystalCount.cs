/*
 * Holds the user's currency balances, which SetUserCrystalCount overwrites from a JSON object.
 */
using LitJson;

public class UserCrystalCount : HeaderData
{
	public int total_crystal;
	public int free_crystal;
	public int charge_crystal;
	public int red_ether;
	public int rupy;
	public string create_time;
	public string update_time;
	public string delete_time;
	public string affected_rows;

	/// <summary>
	/// SetUserCrystalCount leaves the payment fields and the timestamps untouched.
	/// </summary>
	public int last_payment_date;
	public string _lastPaymentId;
	public int _lastPaymentItemBuyNumber;

	public void SetUserCrystalCount(JsonData data)
	{
		this.total_crystal = data["total_crystal"].ToInt();
		this.free_crystal = data["free_crystal"].ToInt();
		// charge_crystal is read from the plain crystal key.
		this.charge_crystal = data["crystal"].ToInt();
		this.red_ether = data["red_ether"].ToInt();
		this.rupy = data["rupy"].ToInt();
	}
}
