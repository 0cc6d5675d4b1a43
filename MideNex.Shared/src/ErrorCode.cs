/*
 * Numeric error codes shared by the webservice exceptions; the values are not in order and some
 * are HTTP status numbers.
 */
namespace MideNex.Shared
{
    public enum ErrorCode
    {
        /// <summary>
        /// 0 is the enum default, so an unset code reads as DefaultError.
        /// </summary>
        DefaultError = 0,
        MemberDoesNotExist = 105,
        AccountAlreadyExists = 101,
        PasswordResetTokenUnknown = 119,
        OpenScoreCard = 202,
        ScoreCardNotFoundException = 204,
        InvalidScoreCardDate = 207,
        TooManyNineHolesScoreCards = 208,
        InvalidSessionToken = 209,
        ScoreCardWaitingForApproval = 211,
        RegistrationLimitReachedException = 125,
        UnknownEmail = 118,
        InvalidOldPassword = 122, 
        EmailAlreadyExists = 109,
        /// <summary>
        /// 403, 408, 409 and 426 match the HTTP statuses Forbidden, Request Timeout, Conflict and
        /// Upgrade Required.
        /// </summary>
        Forbidden = 403,
        Timeout = 408,
        WHSInTransition = 409,
        AppOutOfDate = 426,
        ScoreCardPercedesAdjustmentbyHandicapCommission = 935,
        InvalidParForNumberOfHoles = 936,
        WrongAmountOfStablefordForNumberOfHoles = 937,
        MemberHasNoValidMemberCards = 1001,
        /// <summary>
        /// 1101 is also written as a literal by InvalidLoginTokenException and
        /// ChangeUsernameTokenUnknownException, so changing it here leaves them unchanged.
        /// </summary>
        InvalidToken = 1101,
        TokenExpired = 1102,
        FailedToRetrieveTeeTimes = 1201,
        TeeTimeNotAvailable = 1202,
        TeeTimeUnavailable = 3001,
        MissingPhoneOrEmailInReservation = 3002,
        TooManyPlayersForTeeTime = 3003,
        TotalFlightHandicapTooHigh = 3004,
        WrongPlayerCategory = 3005,
        PlayerIsBlockedForReservation = 3006,
        MoreThanOneBookingForADay = 3007,
        TeeSheetError = 3098,
        UndocumentedError = 3099,
        NoActiveMemberShip = 108
    }
}
