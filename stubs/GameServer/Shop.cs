// Stand-in for the game's server: dia purchases (checked against receipts it issued), AP/BP refills and unit slots for dia.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Server
	{
		// The only purchase signature accepted: the billing stand-in writes it when a test has switched it to sell.
		internal const string BILLING_TEST_SIGNATURE = "billing-stand-in-test-sale";
		const int COST_DIA_RECOVERY = 5;
		const int COST_DIA_CHARA_NUM = 5;
		const int MAX_CHARA = 9999;
		const int MAX_DIA = 9999;

		void Shop()
		{
			routes["shop/data"] = r => new Dictionary<string, object> { ["m_shop"] = master["m_shop"] };
			routes["shop/check_buy_dia"] = CheckBuyDia;
			routes["shop/buy_dia"] = BuyDia;
			routes["shop/add_chara_num"] = r => r.User.t_user.max_chara + 2 > MAX_CHARA ? Fail(113010) : !SpendDia(r.User, COST_DIA_CHARA_NUM) ? Fail(113009) : AddCharaNum(r.User);
			routes["shop/recovery_ap"] = r => r.User.t_user.ap >= r.User.t_user.max_ap ? Fail(113006) : !SpendDia(r.User, COST_DIA_RECOVERY) ? Fail(113005) : Recover(r.User, ref r.User.t_user.ap, r.User.t_user.max_ap);
			routes["shop/recovery_bp"] = r => r.User.t_user.bp >= r.User.t_user.max_bp ? Fail(113008) : !SpendDia(r.User, COST_DIA_RECOVERY) ? Fail(113007) : Recover(r.User, ref r.User.t_user.bp, r.User.t_user.max_bp);
		}

		Dictionary<string, object> AddCharaNum(User u)
		{
			u.t_user.max_chara += 2;
			return Data(u, "t_user");
		}

		Dictionary<string, object> Recover(User u, ref int value, int max)
		{
			value = max;
			return Data(u, "t_user");
		}

		// A receipt for the row's product: its Google form id ("sq_...") and a payload to pay with.
		Dictionary<string, object> CheckBuyDia(Req r)
		{
			User u = r.User;
			JsonObject shop = Row("m_shop", r.Int("m_shop_id"));
			if (shop == null) return Fail(113002);
			if (u.t_user.dia_num + u.t_user.free_dia_num + I(shop, "num") > MAX_DIA) return Fail(113011);
			TRecipt receipt = new TRecipt { id = NewId(), t_user_id = u.t_user.id, product_id = S(shop, "product_id").Replace("SQ_", "sq_"), payload = Guid.NewGuid().ToString("N"),
				payment_id = string.Empty, num = I(shop, "num"), price = I(shop, "price") };
			u.t_receipt.Add(receipt);
			return new Dictionary<string, object> { ["t_receipt"] = receipt };
		}

		Dictionary<string, object> BuyDia(Req r)
		{
			User u = r.User;
			TRecipt receipt = u.t_receipt.FirstOrDefault(x => x.payload == r.Str("payload"));
			if (receipt == null || r.Str("signature") != BILLING_TEST_SIGNATURE) return Fail(113003);
			if (receipt.pay_status == 1) return Fail(113004);
			if (!string.Equals(receipt.product_id, r.Str("product_id"), StringComparison.OrdinalIgnoreCase)) return Fail(113002);
			receipt.pay_status = 1;
			u.t_user.dia_num += receipt.num;
			Log(u, "Bought " + receipt.num + " dia");
			return Data(u, "t_user");
		}
	}
}
