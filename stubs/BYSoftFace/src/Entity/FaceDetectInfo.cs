// Stand-in for the BYSoftFace SDK's face entities (outside code, not to be had here): the "result"
// part of a face detect answer, which the camera windows read with Json.NET.
using System.Collections.Generic;

namespace BYSoftFace.Entity
{
    public class FaceDetectInfo
    {
        public int face_num { get; set; }
        public List<FaceInfo> face_list { get; set; }
    }

    public class FaceInfo
    {
        public FaceLocation location { get; set; }
    }

    public class FaceLocation
    {
        public double left { get; set; }
        public double top { get; set; }
        public double width { get; set; }
        public double height { get; set; }
    }
}
