/*
 * Error codes for social features: not authenticated, network error, not found.
 */
namespace DraneTro.Social {
    public enum SocialErrorCode {
        NotAuthenticated,
        NetworkError,
        NotFound
    }
}
