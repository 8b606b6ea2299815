// Stand-in for Unity's CanvasGroup (UnityEngine): a group alpha, kept within 0..1 as Unity keeps it.
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        float mAlpha = 1f;

        public float alpha
        {
            get { return mAlpha; }
            set { mAlpha = Mathf.Clamp01(value); }
        }
    }
}
