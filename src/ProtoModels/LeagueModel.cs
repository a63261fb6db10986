using System.Collections.Generic;
using ProtoBuf;

namespace ProtoModels
{
	/// <summary>
	/// Saved league. Members are in circle-method order, so the pairs of each round follow from
	/// their indices; round is the next round to start, nextMatchTicks when it opens (UTC).
	/// </summary>
	[ProtoContract]
	public class LeagueModel
	{
		[ProtoMember(1)] public List<LeagueMemberDAO> members = new List<LeagueMemberDAO>();
		[ProtoMember(2)] public int round;
		[ProtoMember(3)] public long nextMatchTicks;
	}
}
