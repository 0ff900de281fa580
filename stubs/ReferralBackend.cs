// Stands in for the referral server, which can't be had. Here a small in-process replacement does its work:
// it issues each player a unique code, applies codes and counts referrals, keeping its state in one JSON file in
// the folder that REFERRAL_BACKEND_DIR names (default: "referral-backend" beside Application.persistentDataPath).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace ReferralBackend
{
	public enum EApplyResult { APPLIED, INVALID, ALREADY_APPLIED }

	public static class ReferralServer
	{
		const string codeChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
		static System.Random random = new System.Random();

		class PlayerEntry
		{
			public string Code { get; set; }
			public string AppliedCode { get; set; }
			public bool Counted { get; set; }
		}

		public static string LogIn(string playerId)
		{
			Dictionary<string, PlayerEntry> players = Load();
			PlayerEntry player = GetPlayer(players, playerId);
			Save(players);
			return player.Code;
		}

		public static EApplyResult ApplyCode(string playerId, string code)
		{
			Dictionary<string, PlayerEntry> players = Load();
			PlayerEntry player = GetPlayer(players, playerId);
			EApplyResult result;
			if (code == player.Code || !players.Values.Any(p => p.Code == code))
				result = EApplyResult.INVALID;
			else if (player.AppliedCode != null)
				result = EApplyResult.ALREADY_APPLIED;
			else
			{
				player.AppliedCode = code;
				result = EApplyResult.APPLIED;
			}
			Save(players);
			return result;
		}

		public static int CollectReferrals(string playerId)
		{
			Dictionary<string, PlayerEntry> players = Load();
			PlayerEntry player = GetPlayer(players, playerId);
			int count = 0;
			foreach (PlayerEntry referred in players.Values.Where(p => p.AppliedCode == player.Code && !p.Counted))
			{
				referred.Counted = true;
				count++;
			}
			Save(players);
			return count;
		}

		static PlayerEntry GetPlayer(Dictionary<string, PlayerEntry> players, string playerId)
		{
			PlayerEntry player;
			if (!players.TryGetValue(playerId, out player))
			{
				string code;
				do
					code = new string(Enumerable.Range(0, 6).Select(i => codeChars[random.Next(codeChars.Length)]).ToArray());
				while (players.Values.Any(p => p.Code == code));
				player = new PlayerEntry { Code = code };
				players[playerId] = player;
			}
			return player;
		}

		static string StatePath()
		{
			string dir = Environment.GetEnvironmentVariable("REFERRAL_BACKEND_DIR");
			if (string.IsNullOrEmpty(dir))
				dir = Path.Combine(Path.GetDirectoryName(Application.persistentDataPath), "referral-backend");
			Directory.CreateDirectory(dir);
			return Path.Combine(dir, "referrals.json");
		}

		static Dictionary<string, PlayerEntry> Load()
		{
			string path = StatePath();
			if (!File.Exists(path))
				return new Dictionary<string, PlayerEntry>();
			return JsonSerializer.Deserialize<Dictionary<string, PlayerEntry>>(File.ReadAllText(path));
		}

		static void Save(Dictionary<string, PlayerEntry> players)
		{
			File.WriteAllText(StatePath(), JsonSerializer.Serialize(players));
		}
	}
}
