/*
 * HTTP verbs that Server maps to OAuthLocation values.
 */
namespace LanroMex.OAuth
{
    public enum HttpMethod
    {
        POST = 0,
        GET = 1
    }
}
