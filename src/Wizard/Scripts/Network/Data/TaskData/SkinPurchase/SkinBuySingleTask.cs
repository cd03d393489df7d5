/*
 * Sends a request to buy one skin and, on success, copies the server's updated currency balances
 * into the shared loaded user data. SetParameter must run before the request is sent so that
 * Params holds the product and the currency type. Parse then reads the response and returns the
 * server's result code unchanged.
 */
namespace Wizard.Scripts.Network.Data.TaskData.SkinPurchase
{
	public class SkinBuySingleTask : BaseTask
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public SkinBuySingleTask() : base()
		{
			this.type = ApiType.Type.SkinBuySingle;
		}

		/// <summary>
		/// スキンをシングルで購入するAPIのパラメータ設定。
		/// </summary>
		/// <param name="productId">スキンの商品ID</param>
		/// <param name="sales_type">購入に使う通貨の種類</param>
		public void SetParameter( int productId, ShopCommonUtility.SalesType sales_type )
		{
			SkinBuySingleTaskParam param = new SkinBuySingleTaskParam();
			param.product_id = productId;
			// The currency enum is sent as its integer value, so reordering the enum changes what
			// the server receives.
			param.sales_type = (int)sales_type;
			this.Params = param;
		}

		/// <summary>
		/// スキンをシングルで購入するAPIで受け取る結果。
		/// </summary>
		protected override int Parse()
		{
			int resultCode = base.Parse();

			// On any result code other than OK, the stored balances are left as they were.
			if ( resultCode != ApiUtil.API_RESULT_CODE_OK )
			{
				return resultCode;
			}

			Wizard.Data.Load.data.user_crystal_count.total_crystal = ResponseData[ "data" ][ "user_crystal_count" ][ "total_crystal" ].ToInt();
			Wizard.Data.Load.data.user_crystal_count.free_crystal = ResponseData[ "data" ][ "user_crystal_count" ][ "free_crystal" ].ToInt();
			// The response key crystal fills charge_crystal, so the server and client names differ
			// here.
			Wizard.Data.Load.data.user_crystal_count.charge_crystal = ResponseData[ "data" ][ "user_crystal_count" ][ "crystal" ].ToInt();
			Wizard.Data.Load.data.user_crystal_count.red_ether = ResponseData[ "data" ][ "user_crystal_count" ][ "red_ether" ].ToInt();
			Wizard.Data.Load.data.user_crystal_count.rupy = ResponseData[ "data" ][ "user_crystal_count" ][ "rupy" ].ToInt();
            
			return resultCode;
		}

		/// <summary>
		/// スキンをシングルで購入するAPIのパラメータ用クラス
		/// </summary>
		public class SkinBuySingleTaskParam : BaseParam
		{
			public int product_id;
			public int sales_type;
		}
	}
}
