/*
 * Lets the user cycle through eight categories of prefabs and keeps one instance of the selected
 * prefab alive. The selection is labelled in two UI Text objects that are found by name. Start
 * picks the first entry. Update turns arrow keys, Space, a tap or a short mouse click into calls
 * to the Previous/Next methods or to ShowParticle. Those methods only shift the two indices.
 * ShowParticle wraps the indices back into range, destroys the old instance and creates the new
 * one, so every change of selection passes through it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GE_Elementals_Demo : MonoBehaviour {

    // Setting
    public GameObject[] m_PrefabListFire;
    public GameObject[] m_PrefabListWater;
    public GameObject[] m_PrefabListWind;
    public GameObject[] m_PrefabListEarth;
    public GameObject[] m_PrefabListThunder;
    public GameObject[] m_PrefabListIce;
    public GameObject[] m_PrefabListLight;
    public GameObject[] m_PrefabListDarkness;

    /// <summary>
    /// Each colour defaults to opaque white. ShowParticle applies it to both labels whenever its
    /// category is selected.
    /// </summary>
    public Color m_ColorFire = new Color(1, 1, 1, 1);
    public Color m_ColorWater = new Color(1, 1, 1, 1);
    public Color m_ColorWind = new Color(1, 1, 1, 1);
    public Color m_ColorEarth = new Color(1, 1, 1, 1);
    public Color m_ColorThunder = new Color(1, 1, 1, 1);
    public Color m_ColorIce = new Color(1, 1, 1, 1);
    public Color m_ColorLight = new Color(1, 1, 1, 1);
    public Color m_ColorDarkness = new Color(1, 1, 1, 1);

    // Private
    int m_CurrentCategoryIndex = -1;
    int m_CurrentParticleIndex = -1;
    string m_CategoryName = string.Empty;
    string m_ParticleName = string.Empty;
    GameObject[] m_CurrentCategory;
    GameObject m_CurrentParticle;
    Text m_Category;
    Text m_Particle;
    /// <summary>
    /// Holds the screen position where the mouse was pressed. It is compared with the release
    /// position to tell a click from a drag.
    /// </summary>
    Vector3 m_PreviousMousePosition;
    /// <summary>
    /// Set when a touch begins and cleared if the touch moves. As a result, only a tap without
    /// movement re-spawns the effect when the finger lifts.
    /// </summary>
    bool m_ShowParticleWhenTouchEnded;

    /// <summary>
    /// Selection starts only if some list has prefabs. Otherwise both indices stay -1, and the
    /// input in Update is ignored.
    /// </summary>
    void Start()
    {
        if (m_PrefabListFire.Length > 0 || m_PrefabListWind.Length > 0 || m_PrefabListWater.Length > 0 || m_PrefabListEarth.Length > 0 || m_PrefabListIce.Length > 0 || m_PrefabListThunder.Length > 0 || m_PrefabListLight.Length > 0 || m_PrefabListDarkness.Length > 0)
        {
            m_CurrentCategoryIndex = 0;
            m_CurrentParticleIndex = 0;
            ShowParticle();
        }
    }

    void Update()
    {
        // === LockSystem ===
        if (m_CurrentCategoryIndex == -1 || m_CurrentParticleIndex == -1)
            return;

        // ==== Input Touchscreen ====
        if (Input.touchCount == 1)
        {
            // Only a single touch is handled. With two or more touches, neither the touch branch
            // nor the mouse branch runs.
            Touch tc = Input.GetTouch(0);
            if (tc.phase == TouchPhase.Began)
            {
                m_ShowParticleWhenTouchEnded = true;
            }
            else if (tc.phase == TouchPhase.Moved)
            {
                m_ShowParticleWhenTouchEnded = false;
            }
            else if (tc.phase == TouchPhase.Ended)
            {
                if (m_ShowParticleWhenTouchEnded)
                {
                    ShowParticle();
                }
                m_ShowParticleWhenTouchEnded = false;
            }
        }
        // ==== Input Mouse ====
        else if (Input.touchCount == 0)
        {
            if (Input.GetMouseButtonDown(0))
            {
                m_PreviousMousePosition = Input.mousePosition;
            }

            else if (Input.GetMouseButtonUp(0))
            {
                // mousePosition is converted to Vector2, which drops z. For example, a press at
                // (100,100) and a release at (103,104) give a distance of exactly 5. That is not
                // below 5, so nothing spawns.
                float distance = Vector2.Distance(Input.mousePosition, m_PreviousMousePosition);
                if (distance < 5.0f)
                {
                    ShowParticle();
                }
            }
        }

        // Keys are tested with else-if, so at most one key acts per frame. Up goes to the previous
        // category and Down to the next one.
        if (Input.GetKeyUp(KeyCode.UpArrow))
        {
            PreviousCategory();
        }
        else if (Input.GetKeyUp(KeyCode.DownArrow))
        {
            NextCategory();
        }
        else if (Input.GetKeyUp(KeyCode.LeftArrow))
        {
            PreviousParticle();
        }
        else if (Input.GetKeyUp(KeyCode.RightArrow))
        {
            NextParticle();
        }
        else if (Input.GetKeyUp(KeyCode.Space))
        {
            ShowParticle();
        }
    }
    public void PreviousCategory()
    {
        // The index may drop to -1 here, and NextCategory may push it to 8; ShowParticle wraps
        // either value. The particle index is reset so the new category starts at its first entry.
        m_CurrentCategoryIndex--;
        m_CurrentParticleIndex = 0;
        ShowParticle();
    }

    public void NextCategory()
    {
        m_CurrentCategoryIndex++;
        m_CurrentParticleIndex = 0;
        ShowParticle();
    }

    public void PreviousParticle()
    {
        // The index may fall to -1, and NextParticle may push it past the end. ShowParticle wraps
        // it, turning -1 into Length - 1.
        m_CurrentParticleIndex--;
        ShowParticle();
    }

    public void NextParticle()
    {
        m_CurrentParticleIndex++;
        ShowParticle();
    }

    public void ShowParticle()
    {
        //# Check Category!
        if (m_CurrentCategoryIndex > 7)
        {
            m_CurrentCategoryIndex = 0;
        }
        else if (m_CurrentCategoryIndex < 0)
        {
            m_CurrentCategoryIndex = 7;
        }

        // Both labels are looked up by name on every call. When a lookup fails, the reference from
        // an earlier call is kept.
        GameObject tempGo = GameObject.Find("Text Category_Name");
        if (tempGo)
        {
            m_Category = tempGo.GetComponent<Text>();
        }
        tempGo = GameObject.Find("Text Particle_Name");
        if (tempGo)
        {
            m_Particle = tempGo.GetComponent<Text>();
        }

        if (m_CurrentCategoryIndex == 0)
        {
            m_CurrentCategory = m_PrefabListFire;
            m_CategoryName = "FIRE";
            m_Category.color = m_ColorFire;
            m_Particle.color = m_ColorFire;
        }
        else if (m_CurrentCategoryIndex == 1)
        {
            m_CurrentCategory = m_PrefabListWater;
            m_CategoryName = "WATER";
            m_Category.color = m_ColorWater;
            m_Particle.color = m_ColorWater;
        }
        else if (m_CurrentCategoryIndex == 2)
        {
            m_CurrentCategory = m_PrefabListWind;
            m_CategoryName = "WIND";
            m_Category.color = m_ColorWind;
            m_Particle.color = m_ColorWind;
        }
        else if (m_CurrentCategoryIndex == 3)
        {
            m_CurrentCategory = m_PrefabListEarth;
            m_CategoryName = "EARTH";
            m_Category.color = m_ColorEarth;
            m_Particle.color = m_ColorEarth;
        }
        else if (m_CurrentCategoryIndex == 4)
        {
            m_CurrentCategory = m_PrefabListThunder;
            m_CategoryName = "THUNDER";
            m_Category.color = m_ColorThunder;
            m_Particle.color = m_ColorThunder;
        }
        else if (m_CurrentCategoryIndex == 5)
        {
            m_CurrentCategory = m_PrefabListIce;
            m_CategoryName = "ICE";
            m_Category.color = m_ColorIce;
            m_Particle.color = m_ColorIce;
        }
        else if (m_CurrentCategoryIndex == 6)
        {
            m_CurrentCategory = m_PrefabListLight;
            m_CategoryName = "LIGHT";
            m_Category.color = m_ColorLight;
            m_Particle.color = m_ColorLight;
        }
        else if (m_CurrentCategoryIndex == 7)
        {
            m_CurrentCategory = m_PrefabListDarkness;
            m_CategoryName = "DARKNESS";
            m_Category.color = m_ColorDarkness;
            m_Particle.color = m_ColorDarkness;
        }
        m_Category.text = m_CategoryName;

        // Wraps the particle index within the category. With 3 prefabs, an index of 3 becomes 0
        // and -1 becomes 2. In an empty category, index 0 is not below Length 0, so it stays 0.
        if (m_CurrentParticleIndex >= m_CurrentCategory.Length)
        {
            m_CurrentParticleIndex = 0;
        }
        else if (m_CurrentParticleIndex < 0)
        {
            m_CurrentParticleIndex = m_CurrentCategory.Length - 1;
        }
        // The old instance is destroyed before the empty check, so switching to an empty category
        // also clears the previous effect.
        if (m_CurrentParticle != null)
        {
            Destroy(m_CurrentParticle);
        }
        // An empty category shows no effect.
        if (m_CurrentCategory.Length == 0)
        {
            m_Particle.text = "(0/0)";
            return;
        }
        m_ParticleName = m_CurrentCategory[m_CurrentParticleIndex].name;
        // Shows a 1-based position: index 1 of 4 prefabs is displayed as "(2/4) name".
        m_Particle.text = "(" + (m_CurrentParticleIndex + 1) + "/" + m_CurrentCategory.Length + ") " + m_ParticleName;

        // The single-argument Instantiate uses the prefab's own position and rotation. The
        // reference is stored so the next call can destroy it.
        m_CurrentParticle = Instantiate(m_CurrentCategory[m_CurrentParticleIndex]);
    }
}
