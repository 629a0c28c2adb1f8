/*
 * Plain scene type that keeps all SceneBase defaults, including immediate animation callbacks.
 */
namespace Brasanix
{
    public class Scene : SceneBase
    {
    }
}
