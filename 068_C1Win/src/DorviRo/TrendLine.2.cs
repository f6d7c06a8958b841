namespace C1.Win.DorviRo
{
}
