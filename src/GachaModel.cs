/*
 * Fetches gacha records from DataManager by key pair, and GachaExceInfo pairs one record with the
 * player's held count to decide whether a draw is affordable.
 */
using NorveRio;

public class GachaModel : NHGameObject
{
	public GachaModel ()
	{
	}

	// Use this for initialization
	private void Start ()
	{
	}

	/// <summary>
	/// The four getters differ only in their key pairs: (2,1), (2,10), (1,1) and (1,10).
	/// </summary>
	public MGacha GetMGachaDiaOne () {

		MGacha MGacha = DataManager.Instance.GetMGacha (2, 1);
		return MGacha;
	}
	
	public MGacha GetMGachaDiaTen () {
		
		MGacha MGacha = DataManager.Instance.GetMGacha (2, 10);
		return MGacha;
	}

	public MGacha GetMGachaTicketOne () {
		
		MGacha MGacha = DataManager.Instance.GetMGacha (1, 1);
		return MGacha;
	}
	
	public MGacha GetMGachaTicketTen () {
		
		MGacha MGacha = DataManager.Instance.GetMGacha (1, 10);
		return MGacha;
	}

	public class GachaExceInfo
	{
		public MGacha mGacha = null;
		public int haveNum = 0;		// 持っているダイヤ、チケット枚数
		public int canCount = 0;	// 何回引けるか
		public bool isEnough = false;	// 足りているか
		
		/// <summary>
		/// Order matters here: canCount needs haveNum, and isEnough needs canCount.
		/// </summary>
		public GachaExceInfo (MGacha mGacha)
		{
			this.mGacha = mGacha;
			haveNum = this.GetGachaItemNum (mGacha);
			canCount = this.GetCanCount (mGacha, haveNum);
			isEnough = this.canCount > 0 ? true : false;
		}
		
		/// <summary>
		/// Integer division floors the result, so 25 held with spend_num 10 gives 2; the -1 marker
		/// gives 0.
		/// </summary>
		private int GetCanCount (MGacha mGacha, int haveNum)
		{
			if (haveNum != -1) {
				return haveNum / mGacha.spend_num;
			} else {
				return 0;
			}
		}
		
		/// <summary>
		/// spend_type 1 reads the num of PItem 19, spend_type 2 reads the user's held count, and
		/// any other type gives -1.
		/// </summary>
		private int GetGachaItemNum (MGacha mGacha)
		{
			if (mGacha.spend_type == 1) {
				return DataManager.Instance.GetPItem(19).num;
			} else if (mGacha.spend_type == 2) {
				return DataManager.Instance.GetTUser().GetHaveDiaNum();
			} else {
				return -1;
			}
		}
	}

}
