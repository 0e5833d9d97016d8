namespace DataMap
{
}
