// Stand-in for the instrument's named save/recall classifications.
namespace Keysight.SA.Data
{
    public static class SaveRecallTypes
    {
        public const SaveRecallType None = SaveRecallType.None;
        public const SaveRecallType State = SaveRecallType.State;
        public const SaveRecallType Setting = SaveRecallType.Setting;
        public const SaveRecallType Register = SaveRecallType.Register;
        public const SaveRecallType LocalPersistent = SaveRecallType.LocalPersistent;
    }
}
