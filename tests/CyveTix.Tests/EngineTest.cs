using UnityEngine;
using Xunit;

// The scripts share static state, as in the engine: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CyveTix.Tests
{
    /// <summary>Each test starts on a fresh engine stand-in.</summary>
    public abstract class EngineTest
    {
        protected EngineTest() { Player.Reset(); }

        protected static T Make<T>(string name = null) where T : Component =>
            new GameObject(name ?? typeof(T).Name, typeof(RectTransform), typeof(T)).GetComponent<T>();
    }
}
