using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using ProtoModels;

/// <summary>
/// Round-robin league of the human and seven AI members, one round an hour, saved in league.bytes.
/// The human is always the first member.
/// </summary>
public class LeagueController : BehaviourSingleton<LeagueController> {
	private LeagueModel model;

	private LeagueModel Model {
		get {
			if(model == null) {
				model = SaveFile.Load<LeagueModel>("league.bytes");
			}
			return model;
		}
	}

	private void Save()
	{
		SaveFile.Save("league.bytes", Model);
	}

	/// <summary>
	/// count distinct flag indices other than flag, in random order.
	/// </summary>
	public static List<int> RandomFlagsExcept(int flag, int count)
	{
		List<int> flags = new List<int>();
		for(int i = 0; i < GameConstants.Instance.FlagsFilenames.Length; i++) {
			if(i != flag) {
				flags.Insert(Random.Range(0, flags.Count + 1), i);
			}
		}
		return flags.GetRange(0, count);
	}

	public void CreateLeagueWithFlag(int flag)
	{
		model = new LeagueModel();
		model.members.Add(new LeagueMemberDAO { name = "You", flag = flag, isHuman = true });
		List<int> flags = RandomFlagsExcept(flag, 7);
		for(int i = 0; i < flags.Count; i++) {
			model.members.Add(new LeagueMemberDAO { name = GameConstants.Instance.CountryNames[flags[i]], flag = flags[i], difficulty = 1 + i % 3, prevRank = i + 1 });
		}
		Save();
	}

	public void ResetLeague()
	{
		model = new LeagueModel();
		Save();
	}

	/// <summary>
	/// Circle method: the last member stays, the others turn. In round r, r meets the last member
	/// and every other pair sums to 2r modulo 7.
	/// </summary>
	private int OpponentIndex(int member, int round)
	{
		int last = MemberCount() - 1;
		if(member == last) {
			return round;
		}
		if(member == round) {
			return last;
		}
		return (2 * round - member + 2 * last) % last;
	}

	public int MemberCount()
	{
		return Model.members.Count;
	}

	public int MatchesRemaining()
	{
		return MemberCount() - 1 - Model.round;
	}

	public bool isLeagueOver()
	{
		return MemberCount() > 0 && MatchesRemaining() <= 0;
	}

	public bool isLeagueInProgress()
	{
		return MemberCount() > 0;
	}

	public bool isNextMatchActive()
	{
		return isLeagueInProgress() && !isLeagueOver() && System.DateTime.UtcNow.Ticks >= Model.nextMatchTicks;
	}

	public System.TimeSpan TimeTillNextMatchActive()
	{
		return new System.TimeSpan(Model.nextMatchTicks - System.DateTime.UtcNow.Ticks);
	}

	public LeagueMemberDAO HumanPlayer()
	{
		return Model.members[0];
	}

	public LeagueMemberDAO NextOpponent()
	{
		return Model.members[OpponentIndex(0, Model.round)];
	}

	public List<LeagueMemberDAO> CreateListSortedByRank()
	{
		return Model.members.OrderByDescending(m => m.wins).ThenByDescending(m => m.points).ToList();
	}

	public int RankForMember(LeagueMemberDAO member)
	{
		return CreateListSortedByRank().IndexOf(member);
	}

	/// <summary>
	/// Starts the human's match of the current round: plays the round's AI pairs (best of three
	/// games, the stronger side more likely to win), credits the human's opponent with a 0-2 win
	/// until the result is reported, and opens the next round an hour from now.
	/// </summary>
	public void AdvanceToNextRound()
	{
		List<LeagueMemberDAO> ranked = CreateListSortedByRank();
		for(int i = 0; i < ranked.Count; i++) {
			ranked[i].prevRank = i;
		}
		for(int i = 1; i < MemberCount(); i++) {
			int j = OpponentIndex(i, Model.round);
			if(i < j) {
				LeagueMemberDAO a = model.members[i], b = model.members[j];
				LeagueMemberDAO winner = Random.Range(0, a.difficulty + b.difficulty) < a.difficulty ? a : b;
				winner.wins++;
				winner.points += 2;
				(winner == a ? b : a).points += Random.Range(0, 2);
			}
		}
		LeagueMemberDAO opponent = NextOpponent();
		opponent.wins++;
		opponent.points += 2;
		model.round++;
		model.nextMatchTicks = System.DateTime.UtcNow.AddHours(1).Ticks;
		Save();
	}

	/// <summary>
	/// Result of the human's match, in place of the 0-2 loss that AdvanceToNextRound credited.
	/// </summary>
	public void ReportGameScore(int human, int opponent)
	{
		LeagueMemberDAO humanMember = HumanPlayer();
		LeagueMemberDAO opponentMember = Model.members[OpponentIndex(0, model.round - 1)];
		humanMember.points += human;
		opponentMember.points += opponent - 2;
		opponentMember.wins--;
		(human > opponent ? humanMember : opponentMember).wins++;
		Save();
	}
}
