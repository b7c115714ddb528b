/*
 * Builds the scene: a top-down camera, the AStartManager with its floor prefab, the cursor, the
 * SceneManager with obstacle, agent and goal prefabs, and a canvas holding the info panel and a
 * dropdown over three control pages. Objects are wired by writing fields through reflection in
 * Set, and UI controls get listeners added in code. The static fields share the camera, dropdown,
 * canvas and info panel between the helpers, so Canvas must be assigned before CreateInfoPanel or
 * Page runs.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The scene the scripts expect, built as Unity's scene loader would: its objects, their
/// serialized fields and their UnityEvents. Prefabs are assets outside the scene.
/// </summary>
public static partial class Program
{
    private static Camera Camera;
    private static Dropdown Dropdown;
    private static GameObject Canvas;
    private static RectTransform InfoPanel;

    internal static GameObject[] BuildScene()
    {
        Screen.width = 800;
        Screen.height = 600;
        GameObject cameraObject = new GameObject("TopViewCamera", typeof(Camera));
        // Turning 90 degrees about X maps the camera's forward (0, 0, 1) to (0, -1, 0), so it
        // looks straight down onto the grid.
        cameraObject.transform.rotation = Quaternion.Euler(90.0f, 0.0f, 0.0f);
        Camera = cameraObject.GetComponent<Camera>();
        Camera.fieldOfView = 60.0f;

        GameObject managerObject = new GameObject("AStartManager", typeof(AStartManager));
        AStartManager manager = managerObject.GetComponent<AStartManager>();
        manager.LengthX = 10;
        manager.LengthY = 10;
        // Cells are 2 units (Unity's plane is 10 across); 1.5 keeps the whole grid on screen.
        Set(manager, "TopViewCamera", Camera, "CameraHeightCoeff", 1.5f, "Scale", 0.2f, "FloorPrefab", CreateFloorPrefab());

        GameObject cursorObject = new GameObject("Cursor", typeof(CursorScript));
        // The marker is parented at once, so it enters the scene with the cursor root; children
        // made through Child reach the scene the same way.
        GameObject marker = new GameObject("CursorMarker");
        marker.transform.SetParent(cursorObject.transform);
        // With Floor on layer 8 and Movable on 9, the mask is 256 | 512 = 768, so the cursor's
        // rays can hit only floor tiles and movable boxes.
        int layers = (1 << LayerMask.NameToLayer("Floor")) | (1 << LayerMask.NameToLayer("Movable"));
        Set(cursorObject.GetComponent<CursorScript>(), "Camera", Camera, "LayerMask", (LayerMask)layers, "RayDistance", 1000.0f, "CursorObject", marker);

        Canvas = new GameObject("Canvas");
        GameObject sceneObject = new GameObject("SceneManager", typeof(SceneManager));
        sceneObject.transform.position = new Vector3(0.0f, 0.5f, 0.0f);
        SceneManager scene = sceneObject.GetComponent<SceneManager>();
        // CreateInfoPanel, called in the Set below, assigns InfoPanel, and the same call then
        // reads it; C# evaluates arguments left to right, so the InfoPanel pair must stay ahead of
        // the AgentInfo pair.
        scene.CurrentCamera = Camera;
        // The goal is taller than the agent, so a click over both picks the goal.
        Set(scene, "ObstaclePrefab", CreateMovablePrefab("Obstacle", new Vector3(3.0f, 1.0f, 3.0f), typeof(Rigidbody)),
            "AgentPrefab", CreateAgentPrefab(),
            "GoalPrefab", CreateMovablePrefab("Goal", new Vector3(1.0f, 2.0f, 1.0f)),
            "InfoPanel", CreateInfoPanel(), "AgentInfo", InfoPanel.GetComponent<AgentInfoScript>());

        GameObject dropdownObject = Child("Dropdown", Canvas, typeof(Dropdown), typeof(DropdownScript));
        Dropdown = dropdownObject.GetComponent<Dropdown>();
        WorldControllPanelScript world = Page<WorldControllPanelScript>("world");
        CreateSlider("world size", world.gameObject, 2.0f, 50.0f, 10.0f, world.OnMaxLatticeSliderChange);
        CreateButton("create world", world.gameObject, world.OnWorldCreateBtn);
        CreateControllPanelScript create = Page<CreateControllPanelScript>("create");
        CreateButton("obstacle", create.gameObject, create.OnObstacleCreate);
        CreateButton("agent", create.gameObject, create.OnAgentCreate);
        AgentControllPanelScript agent = Page<AgentControllPanelScript>("agent");
        CreateSlider("search speed", agent.gameObject, 1.0f, 100.0f, 1.0f, agent.OnSliderChange);
        CreateButton("search", agent.gameObject, agent.OnSearchStart);
        CreateButton("move start", agent.gameObject, agent.OnMoveStart);
        CreateButton("move stop", agent.gameObject, agent.OnMoveStop);
        DropdownScript dropdown = dropdownObject.GetComponent<DropdownScript>();
        // DropdownScript receives the three pages in the order world, create, agent, with
        // DropdownIndex starting at 0; the Dropdown's change listener is added after this,
        // directly on its event.
        Set(dropdown, "Dropdown", Dropdown, "Callbacks", new DropdownCallbackScript[] { world, create, agent }, "DropdownIndex", 0);
        Dropdown.onValueChanged.AddListener(dropdown.OnDropdownChange);

        // The dropdown, the pages and the info panel hang under Canvas, and the marker hangs under
        // the cursor, so these five roots carry every scene object; the prefabs are reached only
        // through fields.
        return new[] { cameraObject, managerObject, sceneObject, cursorObject, Canvas };
    }

    private static GameObject CreateFloorPrefab()
    {
        GameObject floor = new GameObject("Floor", typeof(Renderer), typeof(BoxCollider), typeof(FloorScript));
        floor.layer = LayerMask.NameToLayer("Floor");
        Material normal = new Material { name = "Normal" };
        floor.GetComponent<Renderer>().material = normal;
        BoxCollider box = floor.GetComponent<BoxCollider>();
        box.size = new Vector3(10.0f, 0.1f, 10.0f);
        // As a trigger, a tile gets OnTriggerStay, and later OnTriggerExit, while a box with a
        // Rigidbody overlaps it; of the three movable prefabs, only the obstacle has one.
        box.isTrigger = true;
        // The Renderer's material and _NormalMaterial are the same Material instance, while the
        // agent, goal and wall materials are separate ones.
        Set(floor.GetComponent<FloorScript>(), "_AgentFloorMaterial", new Material { name = "Agent" },
            "_GoalFloorMaterial", new Material { name = "Goal" }, "_NormalMaterial", normal,
            "_WallMaterial", new Material { name = "Wall" }, "_Renderer", floor.GetComponent<Renderer>());
        return floor;
    }

    private static GameObject CreateAgentPrefab()
    {
        // The agent is a movable box as well, so it gets the same layer, collider and click-down
        // wiring; its Label child has a RectTransform, which TrackCanvasScript gets as
        // PanelTransform.
        GameObject agent = CreateMovablePrefab("Agent", new Vector3(1.0f, 1.0f, 1.0f), typeof(AStartAgent), typeof(LineRenderer), typeof(TrackCanvasScript));
        GameObject range = Child("ArrivalRange", agent);
        GameObject label = Child("Label", agent, typeof(RectTransform));
        AStartAgent script = agent.GetComponent<AStartAgent>();
        script.SearchNumPerFrame = 1;
        script.ArrivalRange = 0.2f;
        Set(script, "ArraivalRangeObject", range, "MoveSpeed", 4.0f, "Renderer", agent.GetComponent<LineRenderer>());
        Set(agent.GetComponent<TrackCanvasScript>(), "PanelTransform", label.transform);
        return agent;
    }

    /// <summary>
    /// A box on the "Movable" layer that a left press drags.
    /// </summary>
    private static GameObject CreateMovablePrefab(string name, Vector3 size, params Type[] components)
    {
        // The caller's components come after the Transform that the constructor adds and before
        // the three that every movable gets; GetComponent returns the first match in this order.
        GameObject movable = new GameObject(name, components.Concat(new[] { typeof(BoxCollider), typeof(CallbackMoveScript), typeof(CursorlHitScript) }).ToArray());
        movable.layer = LayerMask.NameToLayer("Movable");
        movable.GetComponent<BoxCollider>().size = size;
        CallbackMoveScript move = movable.GetComponent<CallbackMoveScript>();
        Set(move, "DefaultLayerMask", "Movable");
        // On Instantiate, the clone map holds move, so this listener is rebound to the clone's own
        // CallbackMoveScript; OnCursorMoveEvent gets an event with no listeners.
        CursorEvent clickDown = new CursorEvent();
        clickDown.AddListener(move.OnClickDown);
        Set(movable.GetComponent<CursorlHitScript>(), "OnCursorMoveEvent", new CursorEvent(), "OnClickDownEvent", clickDown);
        return movable;
    }

    private static RectTransform CreateInfoPanel()
    {
        GameObject panel = Child("InfoPanel", Canvas, typeof(RectTransform), typeof(AgentInfoScript));
        panel.SetActive(false);
        InfoPanel = (RectTransform)panel.transform;
        // The texts start as AgentInfoScript's buffers expect.
        string[] texts = { "MoveStateText", "移動中", "SearchStateText", "探索中", "SearchFrameTimeText", "", "SearchTimeText", "" };
        // The strings come in pairs: the first names both the child and the AgentInfoScript field
        // it fills, and the second is its starting text; at i = 2, for example, the child
        // SearchStateText is made and stored in the field SearchStateText.
        for (int i = 0; i < texts.Length; i += 2)
        {
            Text text = Child(texts[i], panel, typeof(Text)).GetComponent<Text>();
            text.text = texts[i + 1];
            Set(panel.GetComponent<AgentInfoScript>(), texts[i], text);
        }
        return InfoPanel;
    }

    private static T Page<T>(string name) where T : DropdownCallbackScript
    {
        // Pages, like the info panel, start inactive, so the engine sends no messages to them or
        // to their controls until one is activated.
        GameObject page = Child(name, Canvas, typeof(T));
        page.SetActive(false);
        return page.GetComponent<T>();
    }

    private static void CreateSlider(string name, GameObject page, float min, float max, float init, UnityAction<SliderScript> onChange)
    {
        GameObject sliderObject = Child(name, page, typeof(Slider), typeof(SliderScript));
        Slider slider = sliderObject.GetComponent<Slider>();
        slider.minValue = min;
        slider.maxValue = max;
        slider.wholeNumbers = true;
        slider.value = init;
        SliderScript script = sliderObject.GetComponent<SliderScript>();
        // This takes two hops: the Slider's event calls OnSliderValueChange and drops the value,
        // and the onChange handler is reached only through the SliderEvent stored in
        // OnValueChange.
        slider.onValueChanged.AddListener(value => script.OnSliderValueChange());
        SliderEvent onValueChange = new SliderEvent();
        onValueChange.AddListener(onChange);
        // The script gets the same min, max and start as the Slider, for example 2, 50 and 10 for
        // world size, plus a Text child named with " label" appended.
        Set(script, "InitValue", init, "MinValue", min, "MaxValue", max, "WholeNumbers", true, "Slider", slider,
            "Label", Child(name + " label", sliderObject, typeof(Text)).GetComponent<Text>(), "OnValueChange", onValueChange);
    }

    private static void CreateButton(string name, GameObject page, UnityAction onClick)
    {
        Child(name, page, typeof(Button)).GetComponent<Button>().onClick.AddListener(onClick);
    }

    private static GameObject Child(string name, GameObject parent, params Type[] components)
    {
        GameObject child = new GameObject(name, components);
        child.transform.SetParent(parent.transform);
        return child;
    }

    /// <summary>
    /// Sets serialized fields by name, as the scene file does: name, value, name, value...
    /// </summary>
    private static void Set(object target, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
        {
            // If no instance field has the given name, GetField returns null and SetValue throws,
            // so names must match exactly; private fields of base classes are not found. A value
            // the field's type cannot take also makes SetValue throw, and an odd count throws
            // IndexOutOfRangeException on the last name.
            target.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, fields[i + 1]);
        }
    }
}
