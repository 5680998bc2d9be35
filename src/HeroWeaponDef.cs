/*
 * Turns a 1-based hero level into the names of the hero, weapon and element sprite sheets and of
 * the particle effect to show. Levels come in blocks of GetStepsByWeapon() per weapon. Each getter
 * splits the level the same way into a weapon index and a step inside that weapon, then joins
 * array entries into a name. An empty string means that part shows nothing, and valid levels run
 * from 1 to GetMaxLevel().
 */
using UnityEngine;

public class HeroWeaponDef : MonoBehaviour {

    public string[] Weapon = new string[3];
    public string[] Elements = new string[3];
    public string[] Particles = new string[4];
	public int Level = 0;

	public static HeroWeaponDef Instance;

	public HeroWeaponDef()
	{
		Instance = this;
	}

	public string GetHeroSpriteSheet(int level) {
        level -= 1; //level is 1 based

        int weaponNum = level / GetStepsByWeapon();

        return "Hero_" + Weapon[weaponNum];
    }

    public string GetWeaponSpriteSheet(int level)
    {
        level -= 1; //level is 1 based

        int weaponNum = level / GetStepsByWeapon();
        // Step 0 is the bare hero and step 1 adds the weapon; with 3 elements and 4 particles a
        // weapon spans 14 steps, so level 20 gives weapon 1, step 5.
        int stepInWeapon = level - (weaponNum * GetStepsByWeapon());

        if (stepInWeapon == 0) //hero is naked
        {
            return string.Empty;
        }

        return "Weapon_" + Weapon[weaponNum];
    }

    public string GetElementSpriteSheet(int level)
    {
        level -= 1; //level is 1 based

        int weaponNum = level / GetStepsByWeapon();
        int stepInWeapon = level - (weaponNum * GetStepsByWeapon());

        if (stepInWeapon < 2) //hero is naked or has only a weapon
        {
            return string.Empty;
        }

        // Each element covers Particles.Length steps, so with 4 particles steps 2-5 give element
        // 0, 6-9 element 1 and 10-13 element 2.
        int element = (stepInWeapon - 2) / Particles.Length;

        return "Element_" + Weapon[weaponNum] + "_" + Elements[element];
    }

    public string GetParticleEffect(int level)
    {
        level -= 1; //level is 1 based

        int weaponNum = level / GetStepsByWeapon();
        int stepInWeapon = level - (weaponNum * GetStepsByWeapon());

        if (stepInWeapon < 3) //no particle before the first element step
        {
            return string.Empty;
        }

        int element = (stepInWeapon - 2) / Particles.Length;
        // Particle 0 is the first step of each element and shows nothing, so Particles[0] never
        // appears in a name; step 5 gives element 0, particle 3.
        int particle = (stepInWeapon - 2) % Particles.Length;

        if (particle == 0)
        {
            return string.Empty;
        }

        return "Particle_" + Elements[element] + "_" + Particles[particle];
    }

    public int GetStepsByWeapon() {
        return Elements.Length * Particles.Length + 2;
    }

    public int GetMaxLevel() {
        return GetStepsByWeapon() * Weapon.Length;
    }

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
