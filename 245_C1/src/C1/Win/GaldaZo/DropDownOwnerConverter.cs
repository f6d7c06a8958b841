namespace C1.Win.GaldaZo
{
}
