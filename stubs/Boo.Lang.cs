// Stand-in for the Boo.Lang namespace: GameGUI only imports it, and no registry serves the package.
namespace Boo.Lang
{
}
