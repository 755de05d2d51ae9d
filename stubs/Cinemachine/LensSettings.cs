// Stand-in for Cinemachine's LensSettings (Cinemachine): the virtual camera's lens values.
using System;

namespace Cinemachine
{
    [Serializable]
    public struct LensSettings
    {
        public float FieldOfView;
    }
}
