/*
 * Tests AdsProtoSerializer on the ad settings and ad log models. Write serializes into a
 * MemoryStream and returns its bytes, and Read deserializes bytes as the given type. The
 * round-trip tests compare the JSON text of an object before and after, so no model needs its own
 * Equals. The last two tests feed hand-built bytes to check that fields the model does not know
 * are skipped, and that an undefined link type is refused both when writing and when reading.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using ProtoBuf;
using ProtoModels;
using Xunit;

public class AdsSerializerTests
{
	static byte[] Write(object obj)
	{
		var stream = new MemoryStream();
		new AdsProtoSerializer().Serialize(stream, obj);
		return stream.ToArray();
	}

	static T Read<T>(byte[] bytes)
	{
		return (T)new AdsProtoSerializer().Deserialize(new MemoryStream(bytes), null, typeof(T));
	}

	static string Json(object obj)
	{
		return JsonSerializer.Serialize(obj, new JsonSerializerOptions { IncludeFields = true });
	}

	[Fact]
	public void AdSettingsSurviveARoundTrip()
	{
		// A secondsTillPoll of 2^40 needs more than 32 bits, so a truncated long would show in the
		// JSON. The second entry adds an empty badge, a negative weight and a large click count.
		var ads = new InAppAdsModel { secondsTillPoll = 1L << 40, serverURL = "http://ads.example", campaignName = "spring", adConfig = new List<AdConfigModel> {
			new AdConfigModel { actionLink = "market://a", linkType = ActionLinkType.StoreLink, iconImage = "a.png", badgeImage = "new.png", weight = 2.5f, minWeight = 0.25f, impressionsToMinWeight = 300, clicksToMinWeight = 4, groupIndex = -1 },
			new AdConfigModel { actionLink = "app://b", linkType = ActionLinkType.InAppLink, iconImage = "b.png", badgeImage = "", weight = -1f, minWeight = 1e-3f, impressionsToMinWeight = 1, clicksToMinWeight = 70000, groupIndex = 2 } } };
		// IncludeFields puts public fields into the JSON as well, so they take part in the
		// comparison.
		Assert.Equal(Json(ads), Json(Read<InAppAdsModel>(Write(ads))));
	}

	[Fact]
	public void AdLogSurvivesARoundTrip()
	{
		var log = new InAppAdsLogModel { lastSuccessfulPollUnixTimestamp = 1700000000123, adLog = new List<AdLogModel> {
			new AdLogModel { adLink = "market://a", timesShown = 12, timesClicked = 3 },
			new AdLogModel { adLink = "app://b", timesShown = 200000 } } };
		Assert.Equal(Json(log), Json(Read<InAppAdsLogModel>(Write(log))));
	}

	[Fact]
	public void UnknownFieldsAreSkipped()
	{
		// adLink "ab", field 15 varint 300, field 16 string "xy", timesShown 7, timesClicked 2
		var bytes = new byte[] { 0x0A, 2, (byte)'a', (byte)'b', 0x78, 0xAC, 0x02, 0x82, 0x01, 2, (byte)'x', (byte)'y', 0x10, 7, 0x18, 2 };
		var entry = Read<AdLogModel>(bytes);
		Assert.Equal(("ab", 7, 2), (entry.adLink, entry.timesShown, entry.timesClicked));
	}

	[Fact]
	public void UndefinedLinkTypeThrows()
	{
		// Both directions must throw ProtoException rather than keep the unknown value.
		Assert.Throws<ProtoException>(() => Write(new AdConfigModel { linkType = (ActionLinkType)7 }));
		Assert.Throws<ProtoException>(() => Read<AdConfigModel>(new byte[] { 0x10, 5 }));
	}
}
