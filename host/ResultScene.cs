// ResultScene: the screen's scripts and the objects they look up or reach through serialized fields.
using UnityEngine;

public static class ResultScene
{
    public static void Build()
    {
        // The clear animation: the capsules charge, the right man blinks and turns, the capsules flash
        // out and the clear mark (moving from its Start) settles.
        Kit.Obj("Clear", Kit.Obj("UI"), 0, 3, 0).Add<CClearMark>("movey", 2f, "moveangle", 30f, "movetime", 1f);
        foreach (string name in new[] { "BackEnergyL", "BackEnergyR" })
        {
            GameObject capsule = Kit.Obj(name, null, name == "BackEnergyL" ? -4 : 4, 0, 0);
            capsule.transform.localScale = new Vector3(1, 1, 2);
            capsule.Add<MeshRenderer>();
            capsule.Add<CBackEnergy>("DownFr", 90, "Lighting", 1f);
        }
        GameObject right = Kit.Obj("black", null, 4, 0, 0);
        GameObject left = Kit.Obj("white", null, -4, 0, 0);
        var leftEyes = new CEye[2];
        for (int i = 0; i < 2; i++)
        {
            foreach (GameObject man in new[] { right, left })
            {
                GameObject eye = Kit.Obj("eye", man, i - 0.5f, 1, 0);
                eye.Add<MeshRenderer>();
                CEye e = eye.Add<CEye>();
                if (man == left) leftEyes[i] = e;
            }
        }
        right.Add<Animator>();
        right.Add<CRightMan>("MabatakiStartTime", 0.5f, "MabatakiTime", 0.1f, "MabatakiDelay", 0.4f, "MabatakiMax", 2, "RandomMabataki", 600);
        left.Add<Animator>();
        left.Add<CLeftMan>("Eye", leftEyes, "MabatakiStartTime", 0.3f, "MabatakiTime", 0.1f, "MabatakiDelay", 0.4f, "MabatakiMax", 2, "RandomMabataki", 600);
        Kit.Obj("Baiyouki").Add<CBaiyouki>();
        // The bars shrink to 0 over DownFr frames, then go.
        Kit.Obj("EnergyL", null, -2, 0, 0).Add<CEnergyL>("DownFr", 60);
        Kit.Obj("EnergyR", null, 2, 0, 0).Add<CEnergyR>("DownFr", 60);

        // Both answer Start and the first to update wins: its ChangeScene starts the fade, and during a
        // fade CPadManeger reports no trigger to the other. CResultButton is built first, so Start goes
        // to the title and J confirms the cursor's choice.
        Kit.Obj("ResultButton").Add<CResultButton>();
        GameObject cursol = Kit.Obj("Cursol", null, 0, -3, 0);
        cursol.Add<CCursol>("buttons", new[] { Kit.Obj("Next", cursol), Kit.Obj("Select", cursol), Kit.Obj("Title", cursol) });
    }
}
