// Stand-in for EasyRoads3D v3: src only imports its namespace (src/Manager_Boost.cs).
namespace EasyRoads3Dv3
{
}
