/*
 * Lets any implementer supply a VersionCode through one method.
 */
namespace FrameWork.SSubFrmwrk {
    public interface IVersionCodeSource {
        VersionCode GetVersionCode();
    }
}
