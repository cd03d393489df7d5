// 相手からドローするカードのカード枚数管理
public class RegisterDrawCardDataManager
{
	/// <summary>
	/// In each array, index 0 holds the player's value and index 1 holds the opponent's; every
	/// method maps isSelf true to index 0.
	/// </summary>
	private	const	int	REGISTER_DRAW_PLAYER		= 0;
	private	const	int	REGISTER_DRAW_OPPONENT	= 1;
	/*
	 * 登録したドロー合計枚数
	 */
	private int[]	addDraw;

	/*
	 * 登録したドロー総数
	 */
	private int[]	setDraw;

	/*
	 * 登録したドロー総数が有効であるかどうか
	 */
	private bool[]	isSetDraw;

	/*
	 * コンストラクタ
	 */
	public RegisterDrawCardDataManager()
	{
		addDraw				= new int[2];
		setDraw				= new int[2];
		isSetDraw		= new bool[2];
	}

	public void Add_AddDrawCard( bool isSelf, int num )
	{
		// Accumulates across calls until Clear; a negative num lowers the total.
		addDraw[ (isSelf == true) ? REGISTER_DRAW_PLAYER : REGISTER_DRAW_OPPONENT ]	+= num;
	}

	public void Set_SetDrawCard( bool isSelf, int num )
	{
		int index = (isSelf == true) ? REGISTER_DRAW_PLAYER : REGISTER_DRAW_OPPONENT;

		// Overwrites any earlier value and marks it valid, so IsSetDrawCard tells a registered
		// value apart from the default 0.
		setDraw[ index ]	= num;
		isSetDraw[ index ]	= true;
	}

	public int Get_AddDrawCard( bool isSelf )
	{
		return addDraw[ (isSelf == true) ? REGISTER_DRAW_PLAYER : REGISTER_DRAW_OPPONENT ];
	}

	public bool IsSetDrawCard( bool isSelf )
	{
		return isSetDraw[ (isSelf == true) ? REGISTER_DRAW_PLAYER : REGISTER_DRAW_OPPONENT ];
	}

	public int Get_SetDrawCard( bool isSelf )
	{
		return setDraw[ (isSelf == true) ? REGISTER_DRAW_PLAYER : REGISTER_DRAW_OPPONENT ];
	}

	/// <summary>
	/// Resets the added and set counts to 0 for both sides.
	/// </summary>
	public void Clear()
	{
		addDraw[ REGISTER_DRAW_PLAYER ]		= 0;
		addDraw[ REGISTER_DRAW_OPPONENT ]	= 0;
		setDraw[ REGISTER_DRAW_PLAYER ]		= 0;
		setDraw[ REGISTER_DRAW_OPPONENT ]	= 0;
		isSetDraw[ REGISTER_DRAW_PLAYER ]	= false;
		isSetDraw[ REGISTER_DRAW_OPPONENT ]	= false;
	}

}
