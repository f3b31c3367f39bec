// Stand-in for the game's server: the user's profile, another user's profile, and the takeover password.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class Server
	{
		const int HITOKOTO_MAX = 32;

		void Profile()
		{
			routes["profile/my_user"] = r => Data(r.User, "t_user");
			routes["profile/other_user"] = OtherUser;
			routes["profile/change_info"] = ChangeInfo;
			routes["profile/make_password"] = MakePassword;
		}

		Dictionary<string, object> OtherUser(Req r)
		{
			User other = users.Values.FirstOrDefault(x => x.t_user.id == r.Id("t_user_id"));
			if (other == null) return Fail(101006);
			Dictionary<string, object> d = Data(other, "t_user");
			d["t_chara"] = other.t_chara.FirstOrDefault(x => x.leader == 1);
			return d;
		}

		Dictionary<string, object> ChangeInfo(Req r)
		{
			// The profile family of the name codes (107001 NG word, 107002 too long, 107003 empty), then the comment's (107007 NG word, 107008 too long).
			string name = r.Str("name"), hitokoto = r.Str("hitokoto");
			int code = CheckName(name);
			if (code != 0) return Fail(code + 6000);
			if (Rows("m_ng_word").Any(x => hitokoto.Contains(S(x, "value")))) return Fail(107007);
			if (hitokoto.Length > HITOKOTO_MAX) return Fail(107008);
			r.User.t_user.name = name;
			r.User.t_user.hitokoto = hitokoto;
			r.User.t_chara.ForEach(x => x.user_name = name);
			return Data(r.User, "t_user");
		}

		// 4 to 16 letters or digits; the takeover then needs t_user.unique_id and this password.
		Dictionary<string, object> MakePassword(Req r)
		{
			string pass = r.Str("pass");
			if (pass.Length < 4 || pass.Length > 16 || !pass.All(char.IsAsciiLetterOrDigit)) return Fail(107004);
			r.User.pass = pass;
			return Data(r.User, "t_user");
		}
	}
}
