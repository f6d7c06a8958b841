namespace C1.Win.NormeRel.Internal
{
}
