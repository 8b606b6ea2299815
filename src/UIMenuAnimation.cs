/*
 * Animates gold and silver icons flying from a start world point to an end world point. Play asks
 * a lazily created pool for each resource type for a number of icons; the number is the value
 * divided by a unit value and is capped at 40. Each icon is tweened with DOTween through a random
 * nearby point to the end, then hidden. The pool reactivates hidden icons on the next play.
 * mIsPlaying blocks any new Play for 1.16 seconds, and a sound plays after 1.01 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

[DisallowMultipleComponent]
public class UIMenuAnimation : MonoBehaviour
{
    /// <summary>
    /// Pooled icons are created under this parent, so it must be assigned before the first Play
    /// that builds a pool.
    /// </summary>
    public Transform UIParent;

    /// <summary>
    /// This is the most icons shown for one resource in one Play.
    /// </summary>
    private const int MaxResourceNum = 40;
    /// <summary>
    /// These are the units each icon stands for; with 1, every unit of value gets its own icon.
    /// </summary>
    private readonly Dictionary<ERes, int> mResValues = new Dictionary<ERes, int>
    {
        {ERes.Gold, 1},
        {ERes.Silver, 1},
    };

    private readonly Dictionary<ERes, ResourcePools> mUIResourcePools = new Dictionary<ERes, ResourcePools>();

    public void Play(params Resource[] resources)
    {
        // A call made during a play is dropped, not queued.
        if (mIsPlaying)
        {
            return;
        }
        mIsPlaying = true;

        foreach (var resource in resources)
        {      
            // getUIResources returns the shared mUITransforms list, so its items are used up
            // before the next resource clears it.
            var fly = getUIResources(resource.Res, resource.Value);
            foreach (var child in fly)
            {
                applyPath(child, resource.WorldStartPoint, resource.WorldEndPoint);
            }
        }

        // The 1.16 seconds matches the longest flight: 0.5 middle move + 0.01 pause + 0.65 maximum
        // final move.
        StartCoroutine(countingPlaying(1.16f));
        // The sound plays once per Play, however many icons or resources are flying.
        StartCoroutine(playAudio(1.01f));
    }

    private IEnumerator playAudio(float time)
    {
        yield return new WaitForSeconds(time);
        Singleton<AudioMgr>.Get.PlaySound("ding", "ShadowShapes/");
    }

    private bool mIsPlaying;

    private const float MiddlePointOffset = 0.5f;
    private const float MoveMiddleDuration = 0.5f;
    private const float MiddleStopDuration = 0.01f;
    private const float MinMoveEndDuration = 0.5f;
    private const float MaxMoveEndDuration = 0.65f;

	private IEnumerator countingPlaying(float time)
    {
        yield return new WaitForSeconds(time);
        mIsPlaying = false;
    }

    private void applyPath(Transform applyTransform, Vector2 worldStartPoint, Vector2 worldEndPoint)
    {
        // The position is set first, so an icon reused from the pool starts its path from the
        // start point.
        applyTransform.position = worldStartPoint;
        var seq = DOTween.Sequence();
        var last = (Vector3)worldStartPoint;
        // The middle point moves off the start by up to ±0.5 world units on both x and y.
        last.x += Random.Range(-MiddlePointOffset, MiddlePointOffset);
        last.y += Random.Range(-MiddlePointOffset, MiddlePointOffset);
        seq.Append(applyTransform.DOMove(last, MoveMiddleDuration).SetEase(Ease.OutCubic));
        seq.AppendInterval(MiddleStopDuration);
        // Each icon gets its own random final duration between 0.5 and 0.65 seconds, so the icons
        // arrive at different times.
        seq.Append(applyTransform.DOMove(worldEndPoint, Random.Range(MinMoveEndDuration, MaxMoveEndDuration)).SetEase(Ease.InCubic));

        // An icon that arrives is deactivated; ResourcePools.Get activates it again when it is
        // reused.
        seq.OnComplete(() => applyTransform.gameObject.SetActive(false));
    }

    private List<Transform> mUITransforms = new List<Transform>(); 
    private List<Transform> getUIResources(ERes res, int value)
    {
        // With a value of zero or less, no icons are taken and the pool is left as it is.
        if (value <= 0)
        {
            mUITransforms.Clear();
            return mUITransforms;
        }
        
        if (!mUIResourcePools.ContainsKey(res))
        {
            mUIResourcePools.Add(res, createPools(res, UIParent));
        }

        // This rounds up: value 7 with unit 3 gives 2, and the remainder 1 makes it 3. Value 100
        // with unit 1 is capped at 40.
        var count = value/mResValues[res];
        if (value%mResValues[res] > 0) count++;
        if (count > MaxResourceNum) count = MaxResourceNum;

        mUIResourcePools[res].Get(count, ref mUITransforms);
        return mUITransforms;
    }

    private static ResourcePools createPools(ERes res, Transform uiParent)
    {
        switch (res)
        {
            case ERes.Gold:
                return new Gold(uiParent);
            case ERes.Silver:
                return new Silver(uiParent);
            default:
                // A resource type with no pool class throws here, inside Play.
                throw new System.NotImplementedException(res.ToString());
        }
    }

    private abstract class ResourcePools
    {
        private readonly Transform mUIParent;

        protected ResourcePools(Transform uiParent)
        {
            mUIParent = uiParent;
        }

        public void Get(int count, ref List<Transform> resources)
        {
            resources.Clear();
            // Enough objects are created before the loop, so every index below count exists.
            resize(count);

            for (var i = 0; i < mGameObjects.Count; i++)
            {
                var gameObject = mGameObjects[i];
                // Pooled objects beyond count are switched off, so only the requested number show.
                gameObject.SetActive(i < count);
                if (i < count)
                {
                    resources.Add(gameObject.transform);
                    var animator = gameObject.GetComponent<Animator>();
                    if (animator != null)
                    {
                        // The "UIResourceGet" animator state restarts from its beginning for every
                        // reused icon.
                        animator.Play("UIResourceGet", -1, 0.0f);
                    }
                }
            }
        }

        private void resize(int count)
        {
            // The pool only grows; it never destroys objects.
            if (mGameObjects.Count >= count)
            {
                return;
            }

            var missing = count - mGameObjects.Count;
            for (var j = 0; j < missing; j++)
            {
                var gameObject = createObj(mUIParent);

                mGameObjects.Add(gameObject);
            }
        }

        private readonly List<GameObject> mGameObjects = new List<GameObject>();

        protected abstract GameObject createObj(Transform uiParent);
    }

    private class Gold : ResourcePools
    {
        public Gold(Transform uiParent)
            : base(uiParent)
        {
        }

        protected override GameObject createObj(Transform uiParent)
        {
            // Each new icon is a prefab loaded under the given parent.
            return Singleton<FileMgr>.Get.LoadUI("Prefab/UI/Sub/GoldGet", uiParent);
        }
    }

    private class Silver : ResourcePools
    {
        public Silver(Transform uiParent)
            : base(uiParent)
        {
        }

        protected override GameObject createObj(Transform uiParent)
        {
            return Singleton<FileMgr>.Get.LoadUI("Prefab/UI/Sub/SilverGet", uiParent);
        }
    }

    public enum ERes
    {
        Gold,
        Silver,
    }

    /// <summary>
    /// One flight request: which resource it is, its value, and its world start and end points.
    /// </summary>
    public class Resource
    {
        public ERes Res;
        public int Value;
        public Vector2 WorldStartPoint;
        public Vector2 WorldEndPoint;
    }
}
