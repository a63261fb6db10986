/*
 * One saved league member. The ProtoMember numbers fix each field's place in league.bytes, so
 * existing numbers must not change or be reused.
 */
using ProtoBuf;

namespace ProtoModels
{
	[ProtoContract]
	public class LeagueMemberDAO
	{
		[ProtoMember(1)] public string name;
		[ProtoMember(2)] public int flag;
		[ProtoMember(3)] public int difficulty;
		[ProtoMember(4)] public bool isHuman;
		[ProtoMember(5)] public int wins;
		[ProtoMember(6)] public int points;
		[ProtoMember(7)] public int prevRank;
	}
}
