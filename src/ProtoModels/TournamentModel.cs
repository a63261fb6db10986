using System.Collections.Generic;
using ProtoBuf;

namespace ProtoModels
{
	/// <summary>
	/// Saved tournament: the members in bracket order (neighbours meet), the round being played,
	/// and the medals won, one entry per tournament type.
	/// </summary>
	[ProtoContract]
	public class TournamentModel
	{
		[ProtoMember(1)] public int type;
		[ProtoMember(2)] public List<TournamentMemberDAO> members = new List<TournamentMemberDAO>();
		[ProtoMember(3)] public int round;
		[ProtoMember(4)] public List<TournamentScoreModel> scores = new List<TournamentScoreModel>();
	}
}
