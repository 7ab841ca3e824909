/*
 * Declares the left, right and jump input queries a player controller answers.
 */
namespace AssemblyCSharp{
	public interface IPlayerController {

		bool getLeft();
		bool getRight();
		bool getJump();
	}
}
