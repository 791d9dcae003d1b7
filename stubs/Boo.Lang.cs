// Stand-in for the Boo runtime's ICallable, which no registry serves.
namespace Boo.Lang {
	public interface ICallable {
	}
}
