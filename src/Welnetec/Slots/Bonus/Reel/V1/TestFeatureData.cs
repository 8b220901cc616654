/*
 * Serialized settings for the test reel feature, holding only the base id, feature type and reel
 * set, plus a fixed ServerClass name.
 */
namespace Welnetec.Slots.Bonus.Reel.V1
{
	using FullSerializer;

	[fsObject( MemberSerialization=fsMemberSerialization.OptIn, VersionString="v1" )]
	public class TestFeatureData : ReelFeatureBaseData
	{
		/// <summary>
		/// Without arguments, the id is "TestFeature" and the reel set id is 0.
		/// </summary>
		public TestFeatureData() : base("TestFeature", typeof(TestFeature), 0)
		{
			ServerClass = "TestFeatureData";
		}

		public TestFeatureData(int reelSetId) : base("TestFeature", typeof(TestFeature), reelSetId)
		{
			ServerClass = "TestFeatureData";
		}

		public TestFeatureData(string id, int reelSetId) : base(id, typeof(TestFeature), reelSetId)
		{
			ServerClass = "TestFeatureData";
		}

		[fsProperty]
		public string ServerClass { get; protected set; }
	}
}
