/*
 * Holds one patch row's file name, path, script, auto-apply flag and sequence number.
 */
namespace BelraTix.Patching
{
    class PatchData
    {
        public string PatchFileName;
        public string PatchRelativePath;
        public string BatchFile;
        public bool AutoApply;
        public int SequenceNumber;
    }
}
