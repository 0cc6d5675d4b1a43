
namespace MideNex.Shared.Responses.ScoreCardService
{
	/// <summary>
	/// Can member play qualifying response.
	/// </summary>
	public partial class CanMemberPlayQualifyingResponse : BaseResponse
	{
		/// <summary>
		/// Gets the qualifying status.
		/// </summary>
		/// <value>The qualifying status.</value>
		public CanMemberPlayQualifyingReason QualifyingStatus { get; set; } = CanMemberPlayQualifyingReason.Qualified;
	}


	/// <summary>
	/// Reasons whether a member can play qualifying.
	/// </summary>
	public enum CanMemberPlayQualifyingReason
	{
		/// <summary>
		/// Qualified is 0, the enum default and the property initializer, so a response that sets
		/// no status reads as qualified.
		/// </summary>
		Qualified = 0,
		Unknown = 1,
		NoGolfLineExam = 2,
		NoCoursePermission = 3,
		HandicapBelowMinimum = 4,
		SoftwareSupplierNotConnected = 5,
		ClubDoesntAllowQualifying = 6,
		MemberDoesNotHaveAHomecourse = 7,
		MemberHasBeenBlacklisted = 8,
		/// <summary>
		/// Values are explicit and not contiguous; keep the numbers as they are, since stored or
		/// received values depend on them.
		/// </summary>
		QualifyingOpen = 32,
	}
}
