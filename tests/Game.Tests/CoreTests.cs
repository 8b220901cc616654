/*
 * These tests check core game code in isolation: JsonBackedClass reading and writing fields
 * through MiniJSON dictionaries, event-args parsing, the zlib helpers of NetworkController, server
 * URL versioning, server-event timeouts, slot-data rules, the HSP callback registry and
 * string-valued enums. Each test resets the host first and sets inside itself any static state it
 * needs, such as SlotData or the current culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using EVDANO.Hsp;
using MiniJSON;
using UnityEngine;
using Xunit;
using PELDERIX = GlobalSlot.PELDERIX;
using ZLibStream = System.IO.Compression.ZLibStream;
using ZLibMode = System.IO.Compression.CompressionMode;

public class CoreTests
{
    public CoreTests()
    {
        Host.Reset();
    }

    private static Dictionary<string, object> Parse(string json)
    {
        return (Dictionary<string, object>)Json.Deserialize(json);
    }

    // A JsonBackedClass with every kind of member SetValues handles.
    private class Sample : JsonBackedClass
    {
        public Sample(Dictionary<string, object> dict) : base(dict) { }

        /// <summary>
        /// As the test below shows, this readonly field is set from the constructor's dictionary
        /// but left alone by later SetValues calls.
        /// </summary>
        [JsonName("id")] public readonly long Id;
        [JsonName("name")] public string Name { get; private set; }
        [JsonName("count")] public int Count;
        [JsonName("mask")] public Slot.ReelMask Mask;
        [JsonName("tags")] public List<string> Tags;
        [JsonName("stops")] public int[] Stops;
        [JsonName("totals")] public long[] Totals;
        [JsonName("counts")] public List<int> Counts;
        [JsonName("rate")] public float Rate;
    }

    [Fact]
    public void AdOfferResult_FillsItsOffersFromThePayload()
    {
        var payload = Parse("{\"data\":{\"offers\":[{\"offerId\":\"o1\",\"transactionId\":\"t1\",\"coins\":25}]}}");

        // Each entry of data.offers becomes one offer with its id, transaction id and coins.
        var args = (AdOfferResultEventArgs)AdOfferResultEventArgs.CreateEvent("adOfferResult", "", payload);

        Assert.Equal("o1", args.Offers[0].OfferId);
        Assert.Equal("t1", args.Offers[0].TransactionId);
        Assert.Equal(25, args.Offers[0].Coins);
    }

    [Fact]
    public void JsonBackedClass_SetsNestedListsArraysAndReadonlyOnlyOnConstruction()
    {
        var sample = new Sample(Parse("{\"id\":7,\"name\":\"zeus\",\"count\":3,\"mask\":{\"posX\":1.5,\"scaleY\":2},\"tags\":[\"a\",\"b\"],\"stops\":[4,5,6]}"));

        Assert.Equal(7L, sample.Id);
        Assert.Equal("zeus", sample.Name);
        Assert.Equal(1.5f, sample.Mask.posX);
        Assert.Equal(2f, sample.Mask.scaleY);
        Assert.Equal(new[] { "a", "b" }, sample.Tags);
        Assert.Equal(new[] { 4, 5, 6 }, sample.Stops);

        // Second pass: id is readonly and stays 7, name is replaced, and "many" cannot become an
        // int, so count keeps 3.
        sample.SetValues(Parse("{\"id\":9,\"name\":\"hera\",\"count\":\"many\"}"));

        Assert.Equal(7L, sample.Id);
        Assert.Equal("hera", sample.Name);
        Assert.Equal(3, sample.Count);
    }

    [Fact]
    public void JsonBackedClass_SkipsNullsConvertsEachItemAndReadsNumbersWhateverTheLocale()
    {
        CultureInfo device = CultureInfo.CurrentCulture;
        // This culture uses ',' as the decimal and '.' as the group separator, so culture-bound
        // parsing would misread "1.5"; the rate check shows the string is read invariantly. The
        // device culture is restored in finally.
        CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        comma.NumberFormat.NumberGroupSeparator = ".";
        CultureInfo.CurrentCulture = comma;
        try
        {
            var sample = new Sample(Parse("{\"name\":\"zeus\"}"));

            // A null name is skipped, a null in the string list stays null, 2.0 becomes the long
            // 2, a null in the int list becomes 0, and the string "1.5" becomes 1.5f.
            sample.SetValues(Parse("{\"name\":null,\"tags\":[null,\"b\"],\"totals\":[1,2.0],\"counts\":[1,null,3],\"rate\":\"1.5\",\"count\":4}"));

            Assert.Equal("zeus", sample.Name);
            Assert.Equal(new[] { null, "b" }, sample.Tags);
            Assert.Equal(new long[] { 1, 2 }, sample.Totals);
            Assert.Equal(new[] { 1, 0, 3 }, sample.Counts);
            Assert.Equal(1.5f, sample.Rate);
            Assert.Equal(4, sample.Count);
        }
        finally
        {
            CultureInfo.CurrentCulture = device;
        }
    }

    [Fact]
    public void JsonBackedClass_SerializeWritesTheJsonNamesBack()
    {
        var mask = new Slot.ReelMask();
        // Only posX, posY and scaleZ are given, yet Serialize still writes scaleX with its default
        // of 0.
        mask.SetValues(Parse("{\"posX\":1.5,\"posY\":-2,\"scaleZ\":3}"));

        var written = Parse(mask.Serialize());

        Assert.Equal(1.5, Convert.ToDouble(written["posX"]));
        Assert.Equal(-2.0, Convert.ToDouble(written["posY"]));
        Assert.Equal(3.0, Convert.ToDouble(written["scaleZ"]));
        Assert.Equal(0.0, Convert.ToDouble(written["scaleX"]));
    }

    [Fact]
    public void GZipDeflateZip_WritesAZlibStreamThatRoundTrips()
    {
        byte[] data = Encoding.UTF8.GetBytes(string.Concat(Enumerable.Repeat("{\"userId\":1,\"appVer\":100}", 20)));

        byte[] zipped = NetworkController.GZipDeflateZip(data);

        Assert.Equal(0x78, zipped[0]);
        // Per the zlib format, the two header bytes read as one big-endian number must be a
        // multiple of 31.
        Assert.Equal(0, ((zipped[0] << 8) | zipped[1]) % 31);
        using (var zlib = new ZLibStream(new MemoryStream(zipped), ZLibMode.Decompress))
        using (var inflated = new MemoryStream())
        {
            zlib.CopyTo(inflated);
            Assert.Equal(data, inflated.ToArray());
        }
        Assert.Equal(data, NetworkController.GZipDeflateUnZip(zipped));
        // The trailer is the big-endian Adler-32 of the input.
        byte[] small = NetworkController.GZipDeflateZip(new byte[] { 1, 2 });
        // Adler-32 of {1, 2}: A goes 1, 2, 4 and B goes 0, 2, 6, so the trailer is B then A as
        // 16-bit big-endian values: 00 06 00 04.
        Assert.Equal(new byte[] { 0x00, 0x06, 0x00, 0x04 }, small.Skip(small.Length - 4).ToArray());
    }

    [Fact]
    public void VersionedString_PutsTheDashedAppVersionInPlaceOfV()
    {
        // Each #V becomes the app version with dots turned to dashes, the call must leave AppData
        // initialized, and null input gives null.
        string versioned = Server.VersionedString("https://127.0.0.1/#V/api/#V");

        Assert.True(AppData.Initialized);
        string dashed = AppData.AppVersion.Replace('.', '-');
        Assert.DoesNotContain(".", dashed);
        Assert.Equal("https://127.0.0.1/" + dashed + "/api/" + dashed, versioned);
        Assert.Null(Server.VersionedString(null));
    }

    [Fact]
    public void SentServerEvent_TimesOutOnlyAfterItsTimeOut()
    {
        // The 0.05 timeout has not passed right after construction but has after a 100 ms sleep.
        var sent = new SentServerEvent("spin", 0.05f, null, new Dictionary<string, object>(), true);
        Assert.False(sent.IsTimedOut());

        Thread.Sleep(100);

        Assert.True(sent.IsTimedOut());
    }

    [Fact]
    public void GetEligibleMinBetIndex_TakesTheLastEntryOfTheGrade_OrZero()
    {
        // Grade 1 appears twice (3, then 4), so the last entry, 4, wins; grade 2 gives 5, and
        // grade 9 has no entry and gives 0. With IsDataLoaded false, even grade 1 gives 0.
        SlotData.game = JsonUtility.FromJson<NET_SlotInfo_Game>(
            "{\"betlevel\":{\"jackpotEligibleBetIndex\":[{\"grade\":1,\"betIndex\":3},{\"grade\":2,\"betIndex\":5},{\"grade\":1,\"betIndex\":4}]}}");
        SlotData.IsDataLoaded = true;

        Assert.Equal(4, SlotData.GetEligibleMinBetIndex((PELDERIX.JackpotTypes)1));
        Assert.Equal(5, SlotData.GetEligibleMinBetIndex((PELDERIX.JackpotTypes)2));
        Assert.Equal(0, SlotData.GetEligibleMinBetIndex((PELDERIX.JackpotTypes)9));

        SlotData.IsDataLoaded = false;
        Assert.Equal(0, SlotData.GetEligibleMinBetIndex((PELDERIX.JackpotTypes)1));
    }

    [Fact]
    public void UsePaylineSystem_IsOffOnlyForAWhiteDimmedColor()
    {
        // Only a pure white dimmed colour (every channel 1) turns the payline system off; a mid
        // grey leaves it on.
        SlotData.window = JsonUtility.FromJson<NET_SlotInfo_Window>("{\"paylineDimmedColor\":{\"r\":1,\"g\":1,\"b\":1,\"a\":1}}");
        Assert.False(SlotData.usePaylineSystem);

        SlotData.window = JsonUtility.FromJson<NET_SlotInfo_Window>("{\"paylineDimmedColor\":{\"r\":0.5,\"g\":0.5,\"b\":0.5,\"a\":1}}");
        Assert.True(SlotData.usePaylineSystem);
    }

    [Fact]
    public void HSPCallbackHandler_RegistersGetsAndUnregisters()
    {
        object callback = new object();

        // Handles are given in sequence, each one more than the last. Null gives -1 without using
        // a number, and registering again after an unregister takes the next number, not the freed
        // one.
        int handle = HSPCallbackHandler.RegisterCallback(callback);
        int next = HSPCallbackHandler.RegisterCallback(new object());

        Assert.Same(callback, HSPCallbackHandler.GetCallback(handle));
        Assert.Equal(handle + 1, next);
        HSPCallbackHandler.UnregisterCallback(handle);
        Assert.Null(HSPCallbackHandler.GetCallback(handle));
        Assert.Equal(-1, HSPCallbackHandler.RegisterCallback(null));
        Assert.Equal(next + 1, HSPCallbackHandler.RegisterCallback(callback));
    }

    [Fact]
    public void StringValue_NamesTheMember_AndParsesBack()
    {
        Assert.Equal("summary", PopUpWindowType.SummaryWindow.ToStringValue());
        // UnKnown has no string value, so it gives null.
        Assert.Null(PopUpWindowType.UnKnown.ToStringValue());

        // The payload's "DAILYLOGINBONUS" type parses back to BonusType.DailyBonus.
        var collected = new CollectBonusResultEventArgs(Parse("{\"type\":\"DAILYLOGINBONUS\"}"));
        Assert.Equal(BonusType.DailyBonus, collected.CollectBonusType);
    }
}
