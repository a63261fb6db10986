using ProtoBuf;

namespace ProtoModels
{
	/// <summary>
	/// reached is the last round the member got into: 0 quarter-final .. 3 champion.
	/// </summary>
	[ProtoContract]
	public class TournamentMemberDAO
	{
		[ProtoMember(1)] public string name;
		[ProtoMember(2)] public int flag;
		[ProtoMember(3)] public int difficulty;
		[ProtoMember(4)] public bool isHuman;
		[ProtoMember(5)] public int reached;
	}
}
