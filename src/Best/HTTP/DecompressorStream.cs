namespace Best.HTTP
{
}
