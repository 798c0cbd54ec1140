namespace CodeMax
{
}
