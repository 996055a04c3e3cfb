/*
 * Asks the GET_SAFE_COORD_FOR_PED native for a safe position near the given point. Returns that
 * position, or the input unchanged when the native reports failure.
 */
using System.Windows.Forms;
using GTA;
using GTA.Math;
using GTA.Native;
using GTA.UI;

namespace PMORemade
{
    internal static class WorldHelpers
    {
        public static Vector3 GetSafeCoordForPed(Vector3 position, bool onGround)
        {
            OutputArgument outputArgument = new OutputArgument();
            bool success = Function.Call<bool>(Hash.GET_SAFE_COORD_FOR_PED, position.X, position.Y, position.Z, onGround, outputArgument, 16);
            return success ? outputArgument.GetResult<Vector3>() : position;
        }
    }
}
