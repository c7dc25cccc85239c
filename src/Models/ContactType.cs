/*
 * The user's choice of whether they wish to be contacted.
 */
namespace SELROZA.BendCalc.Models
{
	public enum ContactType
	{
		IWishNotToBeContacted,
		IWishToBeContacted
	}
}
