/*
 * Chooses simple or exponential moving averages; Simple is zero, the default value.
 */
namespace C1.Web.Mvc.Finance
{
    public enum MovingAverageType
    {
        Simple,
        Exponential
    }
}
