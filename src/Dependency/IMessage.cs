/*
 * Platform service contract for showing a long or short alert message.
 */
namespace SELROZA.BendCalc.Dependency
{
	public interface IMessage
	{
		void LongAlert(string message);
		void ShortAlert(string message);
	}
}
