/*
 * Builds five camera presets in InitializeParams, which must run before the other methods read
 * them. GetNewParams maps an enum value to a preset and falls back to the default one.
 * OverrideCameraParams pushes that preset onto a CameraTargetParams as a priority-0 override and
 * returns the handle. CreateCameraParamsWithData wraps a preset in a new CharacterCameraParams
 * object.
 */
using HG.BlendableTypes;
using RoR2;
using UnityEngine;

namespace MonsterHunter.Modules
{
    internal static class CameraParams
    {
        internal static CharacterCameraParamsData defaultCameraParams;

        internal static CharacterCameraParamsData aimCameraParams;

        internal static CharacterCameraParamsData emoteCameraParams;

        internal static CharacterCameraParamsData closeCameraParams;

        internal static CharacterCameraParamsData farCameraParams;

        internal static void InitializeParams()
		{
            // Negative z places the camera behind the pivot: default -8.1, close -2, far -10, with
            // far also shifted 0.5 right and 1.15 up. Emote and far lower the pivot to 0.4.
            defaultCameraParams = NewCameraParams("ccpKaiMonsterHunter", 70f, 1.37f, new Vector3(0f, 0f, -8.1f));
            aimCameraParams = NewCameraParams("ccpKaiMonsterHunterAim", 70f, 1.37f, new Vector3(0f, -0.5f, -7f));
            emoteCameraParams = NewCameraParams("ccpKaiMonsterHunterEmote", 70f, 0.4f, new Vector3(0f, 0f, -6f));
            closeCameraParams = NewCameraParams("ccpKaiMonsterHunterClose", 70f, 1.17f, new Vector3(0f, -0.2f, -2f));
            farCameraParams = NewCameraParams("ccpKaiMonsterHunterFar", 70f, 0.4f, new Vector3(0.5f, 1.15f, -10f));
		}

        private static CharacterCameraParamsData NewCameraParams(string name, float pitch, float pivotVerticalOffset, Vector3 standardPosition)
		{
            // Overload that fills in a wall cushion of 0.1.
            return NewCameraParams(name, pitch, pivotVerticalOffset, standardPosition, 0.1f);
		}

        private static CharacterCameraParamsData NewCameraParams(string name, float pitch, float pivotVerticalOffset, Vector3 idealPosition, float wallCushion)
		{
            CharacterCameraParamsData camData = new CharacterCameraParamsData();
            camData.maxPitch = pitch;
            // The pitch range mirrors the given value, so 70 allows -70 to 70. The float and
            // Vector3 assignments convert implicitly to the blendable field types.
            camData.minPitch = -pitch;
            camData.pivotVerticalOffset = pivotVerticalOffset;
            camData.idealLocalCameraPos = idealPosition;
            camData.wallCushion = wallCushion;
            return camData;
        }

        internal static CameraTargetParams.CameraParamsOverrideHandle OverrideCameraParams(CameraTargetParams camParams, MonsterHunterCameraParams camera, float transitionDuration = 0.5f)
        {
            CharacterCameraParamsData data = GetNewParams(camera);

            // Priority 0 is the lowest this code requests; the transition blends over
            // transitionDuration, 0.5 s by default.
            CameraTargetParams.CameraParamsOverrideRequest request = new CameraTargetParams.CameraParamsOverrideRequest
            {
                cameraParamsData = data,
                priority = 0f
            };

            // The returned handle is what identifies this override on camParams.
            return camParams.AddParamsOverride(request, transitionDuration);
        }

        internal static CharacterCameraParams CreateCameraParamsWithData(MonsterHunterCameraParams camera)
        {
            CharacterCameraParams newCCP = ScriptableObject.CreateInstance<CharacterCameraParams>();
            // Lower-cased enum name plus "Params", e.g. DEFAULT gives "defaultParams".
            newCCP.name = camera.ToString().ToLower() + "Params";
            newCCP.data = GetNewParams(camera);
            return newCCP;
        }

        internal static CharacterCameraParamsData GetNewParams(MonsterHunterCameraParams camera)
        {
            // Every branch below overwrites this starting value.
            CharacterCameraParamsData characterCameraParamsData = defaultCameraParams;

            switch (camera)
            {
                case MonsterHunterCameraParams.DEFAULT:
                    characterCameraParamsData = defaultCameraParams;
                    break;
                case MonsterHunterCameraParams.AIM:
                    characterCameraParamsData = aimCameraParams;
                    break;
                case MonsterHunterCameraParams.EMOTE:
                    characterCameraParamsData = emoteCameraParams;
                    break;
                case MonsterHunterCameraParams.CLOSE:
                    characterCameraParamsData = closeCameraParams;
                    break;
                case MonsterHunterCameraParams.FAR:
                    characterCameraParamsData = farCameraParams;
                    break;
                // Catches any value not listed above, including ones cast from integers.
                default:
                    characterCameraParamsData = defaultCameraParams;
                    break;
            }

            return characterCameraParamsData;
        }
    }
}
