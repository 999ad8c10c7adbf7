namespace BestHTTP.Extensions
{
}
