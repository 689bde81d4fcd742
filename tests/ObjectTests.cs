/*
 * Checks the object-lifetime helpers: pooling through PoolManager, PoolElement and PlayerPool, the
 * lookup order of MonoBehaviourSingleton, the persistent GameManager, and the PlatformDependent,
 * PositionFollow and SetOrderInLayer components. Several tests place components under the inactive
 * holder so their fields are set before activation wakes them, and assertions read the objects
 * directly and the console text captured in Output.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ObjectTests : SceneTest
{
    // An inactive holder: what is added under it wakes when it is activated, once its fields are set.
    readonly GameObject holder;

    public ObjectTests()
    {
        holder = new GameObject("Holder");
        holder.SetActive(false);
    }

    [Fact]
    public void Pools_pop_grow_with_a_warning_and_take_back_finished_elements()
    {
        foreach (var name in new[] { "Crate", "Barrel" })
        {
            var prefab = new GameObject(name);
            Resources.Register("Poolables/" + name, prefab);
            prefab.AddComponent<PoolElement>();
        }
        // Only Crate gets a pool made ahead, with two elements. Barrel gets no CreatePool call,
        // yet its first Pop logs nothing and only the second warns that no ready element was left.
        PoolManager.Instance.CreatePool("Crate", 2);
        var first = PoolManager.Instance.Pop("Crate");
        Assert.NotSame(first, PoolManager.Instance.Pop("Crate"));
        Assert.True(first.activeSelf);
        PoolManager.Instance.Pop("Barrel");
        Assert.Equal("", Output.ToString());
        PoolManager.Instance.Pop("Barrel");
        Assert.Contains("Warning: Pool (Pool_Barrel) had no ready pre-instantiated element", Output.ToString());

        // ActionFinished deactivates the element and hands it back, so the next Crate pop returns
        // that same object and not a new one.
        first.GetComponent<PoolElement>().ActionFinished();
        Assert.False(first.activeSelf);
        Assert.Same(first, PoolManager.Instance.Pop("Crate"));
    }

    [Fact]
    public void PlayerPool_pops_its_first_child_activated_and_null_when_empty()
    {
        var pool = SampleScene.Add<PlayerPool>("PlayerPool", null);
        // With no child the pool yields null, and the child is added inactive so the test can show
        // that Pop activates it.
        Assert.Null(pool.Pop());
        var child = new GameObject("Player");
        child.SetActive(false);
        child.transform.SetParent(pool.transform);
        Assert.Same(child, pool.Pop());
        Assert.True(child.activeSelf);
    }

    [Fact]
    public void Singleton_takes_the_scene_instance_else_a_prefab_else_a_hidden_object()
    {
        // The prefab is an asset and not a scene object, so the MenuPause lookup finds nothing in
        // the scene and clones it from the GlobalPrefabs list. EndLevelMenu is in neither, so a
        // new object flagged HideAndDontSave is made.
        var prefab = Engine.Asset(new GameObject("MenuPause"));
        prefab.AddComponent<MenuPause>();
        SampleScene.Add<GlobalPrefabs>("GlobalPrefabs", holder.transform).PrefabList = new[] { prefab };
        // Activation wakes GlobalPrefabs only after PrefabList is set, so the list is in place
        // before the first Instance lookup.
        holder.SetActive(true);
        Assert.Equal("MenuPause(Clone)", MonoBehaviourSingleton<MenuPause>.Instance.name);
        Assert.Equal(HideFlags.HideAndDontSave, MonoBehaviourSingleton<EndLevelMenu>.Instance.gameObject.hideFlags);

        var pool = SampleScene.Add<PlayerPool>("PlayerPool", null);
        // A second PlayerPool leaves Instance on the first and logs an error naming the type.
        SampleScene.Add<PlayerPool>("Second PlayerPool", null);
        Assert.Same(pool, MonoBehaviourSingleton<PlayerPool>.Instance);
        Assert.Contains("Error: There is more than one PlayerPool in the scene.", Output.ToString());
    }

    [Fact]
    public void The_first_persistent_instance_outlives_scene_loads_and_a_later_one_destroys_itself()
    {
        var first = SampleScene.Add<GameManager>("GameManager", null);
        // Unity's overloaded == reports destroyed objects as null, which shows the later
        // GameManager destroyed itself. Loading Map destroys plain scene objects such as holder
        // but keeps the first one.
        var later = SampleScene.Add<GameManager>("Later GameManager", null);
        Assert.Same(first, GameManager.Instance);
        Assert.True(later == null);
        SceneManager.LoadScene("Map");
        Assert.True(first != null);
        Assert.True(holder == null);
    }

    [Theory]
    [InlineData(PlatformDependent.OSs.Android, true)]
    [InlineData(PlatformDependent.OSs.iOS, false)]
    [InlineData(PlatformDependent.OSs.tvOS, false)]
    public void PlatformDependent_keeps_its_object_only_for_Android(PlatformDependent.OSs os, bool kept)
    {
        var dependent = SampleScene.Add<PlatformDependent>("Dependent", holder.transform);
        dependent.OS = os;
        holder.SetActive(true);
        // The cast uses UnityEngine.Object's bool conversion, which is false once the object is
        // destroyed.
        Assert.Equal(kept, (bool)dependent);
    }

    [Fact]
    public void PositionFollow_keeps_its_Start_offset_until_CalculateOffset_takes_a_new_one()
    {
        var reference = new GameObject("Reference").transform;
        // The follower starts at (1,2,0) and the reference at the origin, so the offset taken at
        // Start is (1,2,0), and moving the reference to (5,0,0) gives (6,2,0).
        var follow = SampleScene.Add<PositionFollow>("Follower", null, 1f, 2f);
        follow.reference = reference;
        // This first frame runs Start, which records the offset before the reference moves.
        Engine.Frame();
        reference.position = new Vector3(5f, 0f, 0f);
        Engine.Frame();
        Assert.Equal(new Vector3(6f, 2f, 0f), follow.transform.position);
        follow.transform.position = new Vector3(5f, 1f, 0f);
        // The new offset is (5,1,0) minus (5,0,0), which is (0,1,0), so with the reference back at
        // the origin the follower ends at (0,1,0).
        follow.CalculateOffset();
        reference.position = new Vector3(0f, 0f, 0f);
        Engine.Frame();
        Assert.Equal(new Vector3(0f, 1f, 0f), follow.transform.position);
    }

    [Fact]
    public void SetOrderInLayer_sets_the_Renderer_on_Awake_and_on_ApplyOrder()
    {
        var renderer = SampleScene.Add<SpriteRenderer>("Sprite", holder.transform);
        var order = renderer.gameObject.AddComponent<SetOrderInLayer>();
        // The order is serialized before activation because Awake reads it when the holder wakes.
        Engine.Serialize(order, "_sortingOrder", 4);
        holder.SetActive(true);
        Assert.Equal(4, renderer.sortingOrder);
        // Resetting to 0 shows that ApplyOrder writes the stored order again, not only Awake.
        renderer.sortingOrder = 0;
        order.ApplyOrder();
        Assert.Equal(4, renderer.sortingOrder);
    }
}
