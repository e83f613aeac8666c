/*
 * Builds the creature prefabs under the prefabs object, hands animals, monsters and bosses to the
 * AnimalCreator found under root, fills the SimpleEffectPool with one particle prefab per effect
 * type, and wires the HUD mount button. Creature makes the component with shared defaults and a
 * particle spawn point; Ridable and Fighter add taming and combat stats to that same object and
 * return it, so calls nest like Ridable(Fighter(Creature(...))). The index passed to Creature sets
 * the entity id, so indices 0 to 11 give ids 300 to 311 and must stay unique.
 */
using UnityEngine;

public static partial class SceneBuilder
{
    // entity ids written in the chunk saves: 300 and up for the animals, monsters and bosses
    public const int CreatureEntityID = 300;

    /// <summary>
    /// one prefab per animal, monster and boss, with its inspector stats, handed to AnimalCreator;
    /// the one-shot effects, handed to SimpleEffectPool; the HUD's summon/dismount button
    /// </summary>
    static partial void BuildCreaturePrefabs(GameObject root, GameObject prefabs)
    {
        int wheat = (int)BlockType.Wheat;
        var creator = root.GetComponentInChildren<AnimalCreator>();
        creator.animalPrefabs = new EntityLiving[]
        {
            Ridable(Creature<EntityCow>(prefabs, 0, AnimalType.cow, 0.9f, 1.4f, 1.4f, 1.5f, 10), wheat),
            Ridable(Creature<EntityPig>(prefabs, 1, AnimalType.pig, 0.9f, 1.2f, 0.9f, 1.5f, 10), wheat),
            Ridable(Creature<EntityAlpaca>(prefabs, 2, AnimalType.alpaca, 0.9f, 1.3f, 1.8f, 1.5f, 8), wheat),
            Ridable(Creature<EntityCock>(prefabs, 3, AnimalType.cock, 0.4f, 0.5f, 0.7f, 1.5f, 4), wheat),
            Creature<EntityDuck>(prefabs, 4, AnimalType.duck, 0.4f, 0.5f, 0.7f, 1.5f, 4),
            Ridable(Creature<EntityUnicorn>(prefabs, 5, AnimalType.unicorn, 0.9f, 1.6f, 1.8f, 2.5f, 15), (int)ItemType.HongHua),
        };
        creator.monsterPrefabs = new EntityLiving[]
        {
            Fighter(Creature<EntityMummy>(prefabs, 6, AnimalType.mummy, 0.6f, 0.6f, 1.9f, 2.5f, 20), 3, 2, 0.5f, 1.0f, 1.5f),
            Fighter(Creature<EntitySnowMan>(prefabs, 7, AnimalType.snowman, 0.7f, 0.7f, 1.9f, 2.0f, 25), 4, 4, 0.5f, 1.0f, 1.5f),
            Ridable(Fighter(Creature<EntityTigger>(prefabs, 8, AnimalType.tiger, 0.9f, 1.6f, 1.2f, 3.5f, 20), 5, 2, 0.4f, 0.8f, 1.5f), (int)ItemType.YangRou),
            Fighter(Creature<EntityBoxMonster>(prefabs, 9, AnimalType.NULL_START, 0.9f, 0.9f, 0.9f, 2.5f, 20), 4, 6, 0.3f, 0.6f, 1.5f),
        };

        // Arguments after the type are width, length, height, speed and health, then damage,
        // defense, hit time, attack duration and cooldown, so the spider is 3 by 3 by 1.5 with 200
        // health.
        var spider = Fighter(Creature<EntitySpider>(prefabs, 10, AnimalType.spider, 3.0f, 3.0f, 1.5f, 3.0f, 200), 6, 4, 0.5f, 1.0f, 1.5f);
        spider.crawlSpeed = 3.0f;
        // The spawn point is a child transform, placed 1.2 up and 1.5 forward in the spider's
        // local space.
        spider.magicSpawnPosition = Child(spider.gameObject, "MagicSpawn").transform;
        spider.magicSpawnPosition.localPosition = new Vector3(0, 1.2f, 1.5f);
        spider.magicAttackRadius = 12.0f;
        spider.magicHitTime = 0.6f;
        spider.magicAttackDuration = 1.2f;
        spider.magicCooltime = 3.0f;
        var dragon = Fighter(Creature<EntityDragon>(prefabs, 11, AnimalType.dragon, 4.0f, 6.0f, 3.0f, 6.0f, 300), 8, 6, 0.5f, 1.0f, 2.0f);
        // Gravity is turned off for the dragon after Creature set it on for every creature.
        dragon.isGravity = false;
        // Unlike the spider's, this spawn point gets no local position here.
        dragon.magicSpawnPosition = Child(dragon.gameObject, "MagicSpawn").transform;
        spider.weight = dragon.weight = 10;   // the bosses push the others away
        creator.bossPrefabs = new EntityBoss[] { spider, dragon };

        var effects = root.GetComponentInChildren<SimpleEffectPool>();
        // Sized by Count, so each effect value below Count gets one slot, and the loop names each
        // prefab after its enum value.
        effects.effectPrefabs = new ParticleSystem[(int)SimpleEffectType.Count];
        for (int i = 0; i < effects.effectPrefabs.Length; i++)
        {
            effects.effectPrefabs[i] = Add<ParticleSystem>(prefabs, ((SimpleEffectType)i).ToString());
        }

        // the second mount button summons the selected mount or gets off it
        var hud = root.GetComponentInChildren<GameSceneController>().uiPlaying;
        // The lambda looks up the World instance when clicked, not when the scene is built.
        hud.btMountGroup[1].onClick.Add(new EventDelegate(() => MonoInstance<World>.instance.tamedEntityManager.OnMountButton()));
    }

    private static T Creature<T>(GameObject prefabs, int index, AnimalType type, float width, float length, float height, float speed, int health) where T : EntityLiving
    {
        var creature = Add<T>(prefabs, typeof(T).Name);
        // For example, index 11 gives 300 + 11 = 311.
        creature.entityID = CreatureEntityID + index;
        creature.animalType = type;
        creature.collideLayer = Entity.CollideLayer.Animal;
        creature.Width = width;
        creature.length = length;
        creature.Height = height;
        creature.moveSpeed = speed;
        creature.jumpSpeed = 6.0f;
        creature.StepHeight = 1.0f;
        creature.isGravity = true;
        creature.weight = 1;
        creature.maxHealth = health;
        // Health starts full.
        creature.health = health;
        creature.particleSpawnPos = Child(creature.gameObject, "ParticleSpawn").transform;
        // Puts the particle spawn 0.3 above the top, e.g. a cow of height 1.4 gets 1.7.
        creature.particleSpawnPos.localPosition = new Vector3(0, height + 0.3f, 0);
        return creature;
    }

    // tamed by feeding it food, then ridden with a saddle
    private static T Ridable<T>(T creature, int feedItemID) where T : EntityLiving
    {
        creature.isRidable = true;
        creature.feedItemID = feedItemID;
        creature.saddle = Add<MeshRenderer>(creature.gameObject, "Saddle");
        // The saddle renderer starts disabled, so the prefab is drawn without it.
        creature.saddle.enabled = false;
        return creature;
    }

    private static T Fighter<T>(T creature, float damage, float defense, float hitTime, float attackDuration, float cooltime) where T : EntityLiving
    {
        // For the mummy, the blow lands 0.5 s into a 1.0 s attack, followed by a 1.5 s pause.
        creature.damage = damage;
        creature.defense = defense;
        creature.hitTime = hitTime;
        creature.attackDuration = attackDuration;
        creature.cooltime = cooltime;
        return creature;
    }
}
