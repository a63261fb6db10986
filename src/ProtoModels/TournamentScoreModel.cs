/*
 * Medal counts for one tournament type, stored in TournamentModel.scores at that type's index.
 */
using ProtoBuf;

namespace ProtoModels
{
	[ProtoContract]
	public class TournamentScoreModel
	{
		[ProtoMember(1)] public int gold;
		[ProtoMember(2)] public int silver;
		[ProtoMember(3)] public int bronze;
	}
}
