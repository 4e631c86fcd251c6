/*
 * Declares one method that supplies a BrirarelManager; each implementation decides how it is
 * built.
 */
namespace CydaTra.BrirarelManagerFiles {

	internal interface IBrirarelManagerFactory {
		BrirarelManager GetBrirarelManager();
	}
}
