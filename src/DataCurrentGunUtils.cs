/// <summary>
/// A gun as the player has it now: each stat is the model's base plus the gun's level times the
/// model's increase per level.
/// </summary>
public class DataCurrentGunUtils
{
    public int id;

    public ModelConfigGun model;

    public float damage;

    public float speed;

    public float weight;

    public DataCurrentGunUtils(int id, int level)
    {
        this.id = id;
        model = ControlConfigGun.getDataGun(id);
        damage = model.damage + level * model.getDamageIncreasePerLevel();
        speed = model.speed + level * model.SpeedShootingIncreasePerlevel;
        weight = model.weight + level * model.WeightIncreasePerleve;
    }
}
