/*
 * Platform service contract that reports whether a network connection is available.
 */
namespace SELROZA.BendCalc.Dependency
{
	public interface INetworkStatus
	{
		bool NetworkAvailable();
	}
}
