// A plain stand-in for the Unity engine's UI, with only the members that the project calls. It draws
// nothing: a slider only keeps its value.
namespace UnityEngine.UI;

public class Slider : MonoBehaviour
{
    public float value;
}
