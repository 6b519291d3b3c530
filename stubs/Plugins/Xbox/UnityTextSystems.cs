// Stand-in for the Xbox One plugin's UnityTextSystems namespace: the game only imports it.
namespace UnityTextSystems
{
}
