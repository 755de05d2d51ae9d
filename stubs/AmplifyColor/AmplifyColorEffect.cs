// Stand-in for Amplify Color's AmplifyColorEffect: holds the colour grading blend, renders nothing.
public class AmplifyColorEffect : UnityEngine.MonoBehaviour
{
    public float BlendAmount;
}
