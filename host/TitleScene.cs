// TitleScene: the title screen's scripts and the objects they look up by name.
using UnityEngine;
using UnityEngine.UI;

public static class TitleScene
{
    static GameObject s_circle;

    public static void Prefabs()
    {
        // The background circles CBackSCircleEffect spawns.
        s_circle = Engine.Prefab("Circle");
        s_circle.Add<MeshRenderer>();
        s_circle.Add<CCircleSizeUp>("m_firstcolor", Color.cyan, "firstpower", 1f);
    }

    public static void Build()
    {
        GameObject clearText = Kit.Obj("ClearText");
        Kit.Obj("Logo", null, 0, 3, 0).Add<MeshRenderer>();
        Kit.Obj("TitleEnergy", null, 6, 0, 0).Add<CTitleGauge>("text", clearText, "delay", 1f);

        GameObject left = Kit.Obj("LChara", null, -6, 0, 0);
        // The title leaves about ten frames after the gauge fills, so the eyes light sooner.
        left.Add<CTitleLeftMan>("startDelay", 0.05f);
        for (int i = 0; i < 2; i++)
        {
            GameObject eye = Kit.Obj("eye", left, i - 0.5f, 1, 0);
            eye.Add<MeshRenderer>();
            eye.Add<CEye>();
        }
        Kit.Obj("RChara", null, 6, 0, 0);

        Kit.Obj("Push", null, 0, -3, 0).Add<MeshRenderer>();
        GameObject flow = Kit.Obj("Titleflow", null, 3, -2, 0);
        flow.tag = "TitleFlow";
        flow.Add<CTitleFlow>("m_sp", 2f, "m_Xrange", 6f, "m_Yrange", 4f);

        // The energies that Start releases toward the gauge, and the flow object.
        GameObject holder = Kit.Obj("EnergyObj", null, 0, -3, 0);
        holder.Add<BoxCollider>();
        holder.Add<CTitleEnergyObj>();
        for (int i = 0; i < 3; i++) Kit.Obj("Energy", holder).Add<CTitleEnergy>("maxtime_max", 0.9f, "maxtime_min", 0.6f);
        GameObject flowObj = Kit.Obj("FlowObj", holder);
        flowObj.Add<MeshRenderer>();
        flowObj.Add<CTitleFlowObj>();

        Kit.Obj("PushEnter").Add<Text>().gameObject.Add<CPushEnter>("delay", 1f);

        // Background effects.
        Kit.Obj("UVScroll").Add<MeshRenderer>().gameObject.Add<CUVScroll>();
        Kit.Obj("BackLiner").Add<CBackLinerEffect>();
        Kit.Obj("BackSCircle").Add<CBackSCircleEffect>("m_circle", s_circle, "m_min", new Vector3(-10, -5, 5), "m_max", new Vector3(10, 5, 10));

        // Last, so that the energies and the flow see the Start press before its scene change
        // starts the fade (which hides the pad from everyone after it).
        Kit.Obj("TitleButton").Add<CTitleButton>();
    }
}
