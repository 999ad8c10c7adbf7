namespace AudienceNetwork
{
}
