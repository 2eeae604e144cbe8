/*
 * Moves a NavMesh character by an integer state: 0 walks between waypoint nodes, 1 flees to random
 * points and 2 chases the player. Update runs only while isOn and not asleep, sets the destination
 * every frame, and at frame-count intervals checks distance to the player to aggro, attack, sleep
 * or wake. At zero health it reports the kill to the task controller, leaves its cop list and the
 * player's ObjectPhysics, and schedules a resurrection. Shvashen switches the agent off, Kinuli
 * marks the body on fire with a trigger collider, Eats counts an eaten animal or human and
 * switches the agent back on, and a burning body touching anything but the player either dies
 * there or resumes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.AI;

public class ManAI : MonoBehaviour
{
    public bool isOn = true;
    private NavMeshAgent agent;
    public Vector3 target;


    public GameObject curNode;
    /// <summary>
    /// Update branches on 0, 1 and 2; SetState has branches only for 0 to 2.
    /// </summary>
    public int state = 0;

    public int health = 10;
    public int scoresForKilling = 7;
    public Animator anim;
    /// <summary>
    /// Reset to health in Start and Ressurection; the indicator shows it as a fraction of health.
    /// </summary>
    public int healthCurrent;
    public HealthIndicator indicator;
    private Transform player;
    private bool sleep;
    public string typeName;
    public ItemType itemType;
    public string soundDog;
    /// <summary>
    /// Once above 2, a request to chase through SetState(2) turns into fleeing.
    /// </summary>
    public int headButted;
    public int butterNum;
    public int damage;
    private bool canAttack = true;
    /// <summary>
    /// Tested against the player distance once every 120 frames while wandering.
    /// </summary>
    public float agroDistanse = 15f;
    /// <summary>
    /// Picks which CopController list to leave on death, and only when itsCop is set.
    /// </summary>
    public int id = 9;
    System.Random randomNode;
    public bool itsCop;

    public GameObject explosionPrefab;
    public bool onFire;
    void Start()
    {

        healthCurrent = health;
        // Relies on MainConroller having set Instance in its Awake.
        player = MainConroller.Instance.player.transform;
        randomNode = new System.Random();

        agent = GetComponent<NavMeshAgent>();

        // Without a start node, target keeps its serialized value.
        if(curNode != null)
        {
            target = curNode.transform.position;
        }
        

        anim.SetFloat("speed", 1.1f);
        indicator.Init();
        indicator.value = 1;
        indicator.Show();
    }


    /// <summary>
    /// One attack of about a second: stops the agent, faces the player, then after 0.3 s hits only
    /// if the player is still within 2.5 units, and after 0.7 s more allows the next attack and
    /// resumes chasing if still on.
    /// </summary>
    IEnumerator Attack()
    {
        canAttack = false;
        // The integer Random.Range excludes its upper bound, so this is 0 or 1 and the animation
        // plays half the time; damage does not depend on it.
        int rnd = Random.Range(0, 2);
        anim.SetFloat("speed", 0);
        agent.Stop();
        SetState(3);
        transform.LookAt(player.position);
        // Keeps only the yaw so the body does not tilt when the player is higher or lower.
        transform.rotation = Quaternion.Euler(new Vector3(0, transform.rotation.eulerAngles.y, 0));
        if (rnd == 0)
        {
            anim.SetTrigger("Attack");
        }

        yield return new WaitForSeconds(0.3f);

        if (Vector3.Distance(player.position, transform.position) < 2.5f)
        {
            if (typeName == "police")
            {
                GameObject.Find("soundKick").GetComponent<AudioSource>().Play();
            }
            DealDameage(damage);
        }
        yield return new WaitForSeconds(0.7f);
        canAttack = true;
        if (isOn)
        {
            SetState(2);
            agent.Resume();
        }
    }

    void DealDameage(int damage)
    {
        // Negated so that, for example, damage 5 takes 5 HP away.
        Control.AddHP(-1 * damage);
    }

    void Update()
    {
        if (isOn)
        {
            if (!sleep)
            {
                if (state == 0)
                {
                    // Within 3 units of the current waypoint it picks the next one.
                    if (Vector3.Distance(transform.position, target) < 3)
                    {
                        FindNewNode();
                    }

                    // The distance test runs once every 120 frames, about two seconds at 60 fps.
                    if (Time.frameCount % 120 == 0)
                    {
                        if (Vector3.Distance(transform.position, player.position) < agroDistanse)
                        {
                            SetState(2);
                        }
                    }
                }
                else if (state == 1) // runnin
                {
                    // A 1-in-160 chance per frame to choose a new flee point up to 80 units away
                    // on each axis.
                    if (Random.Range(0, 160) == 1)
                    {
                        target = transform.position + new Vector3(Random.Range(-80, 80), 0, Random.Range(-80, 80));
                    }
                }
                else if (state == 2) // track
                {
                    // Aims 2 units short of the player along this character's own facing, so it
                    // stops in front instead of on the player.
                    target = player.position - gameObject.transform.forward * 2;
                    if (Time.frameCount % 10 == 0)
                    {
                        if (canAttack)
                        {
                            // Attacks start within 4 units, but Attack only deals damage within
                            // 2.5.
                            if (Vector3.Distance(player.position, transform.position) < 4)
                            {
                                StartCoroutine("Attack");
                            }
                        }
                    }
                }
                else if (state == 3) // attack
                {

                }


                agent.SetDestination(target);
                
                // if get away very far sleep it
                if (Time.frameCount % 200 == 0)
                {
                    // Sleeping beyond 75 units and waking under 70 leaves a 5-unit gap, so it does
                    // not toggle at one border.
                    if (Vector3.Distance(transform.position, player.position) > 75)
                    {
                        sleep = true;
                        anim.SetFloat("speed", 0);
                        agent.Stop();
                    }
                }
                // The float cast avoids integer division; 4 of 10 health gives 0.4, not 0.
                indicator.value = (float)healthCurrent / health;
                // Setting isOn to false makes this block run once per death; the resurrection
                // comes 240 seconds later.
                if (healthCurrent <= 0)
                {
                    Debug.Log("smeeeert!");
                    isOn = false;
                    agent.Stop();
                    GetComponent<NavMeshAgent>().enabled = false;
                    Invoke("Ressurection", 240);
                    indicator.value = 0;
                    indicator.Hide();

                    // Each kill counts twice: once for its own item type and once as a generic
                    // Man.
                    MainConroller.Instance.taskController.IncrementItem(itemType);
                    MainConroller.Instance.taskController.IncrementItem(ItemType.Man);
                    StartCoroutine(SetInactive());
                }
            }
            else
            {
                // awake it
                if (Time.frameCount % 30 == 0)
                {
                    if (Vector3.Distance(transform.position, player.position) < 70)
                    {
                        sleep = false;
                        SetState(0);
                        agent.Resume();
                        anim.SetFloat("speed", 1.1f);

                    }
                }
            }
        }
    }

    /// <summary>
    /// Leaves the cop list chosen by id, is removed from the player's ObjectPhysics, then
    /// deactivates after three seconds so the death can play out.
    /// </summary>
    IEnumerator SetInactive()
    {
        if (itsCop)
        {
            switch (id)
            {
                case 0:
                    CopController.Instance.cops.Remove(this.gameObject);
                    break;
                case 1:
                    CopController.Instance.copsCar.Remove(this.gameObject);
                    break;
                case 2:
                    CopController.Instance.military.Remove(this.gameObject);
                    break;
                case 3:
                    CopController.Instance.militaryCar.Remove(this.gameObject);
                    break;
                case 4:
                    CopController.Instance.godzilas.Remove(this.gameObject);
                    break;
                default:
                    break;
            }
        }
        MainConroller.Instance.player.GetComponent<ObjectPhysics>().UdaliMi(this.gameObject);
        yield return new WaitForSeconds(3);
        gameObject.SetActive(false);
    }


    /// <summary>
    /// Restores health, agent and indicator; state, sleep, curNode and headButted keep their
    /// earlier values.
    /// </summary>
    void Ressurection()
    {

        gameObject.SetActive(true);
        healthCurrent = health;


        GetComponent<NavMeshAgent>().enabled = true;
        agent.Resume();
        isOn = true;
        indicator.Init();
        indicator.value = 1;
        indicator.Show();
    }

    /// <summary>
    /// Needs possibleNodes to hold at least one node other than curNode, since the loop repeats
    /// until it draws one; Next excludes its upper bound, so indices stay in range.
    /// </summary>
    void FindNewNode()
    {
 
        GameObject[] children = curNode.GetComponent<Waypoint>().possibleNodes;

        int randomInt;

        do
        {
            randomInt = randomNode.Next(0, children.Length);
        } while (curNode == children[randomInt]);

        curNode = children[randomInt];

        target = curNode.transform.position;
    }

    /// <summary>
    /// Wander runs at speed 2, chase at 4.5 and flee at 6; any other value, such as 3, changes
    /// nothing.
    /// </summary>
    public void SetState(int i)
    {

        if (i == 0)
        {
            anim.SetFloat("speed", 1.1f);
            state = 0;
            agent.speed = 2;
        }

        if (i == 1)
        {
            if (typeName == "dog")
            {
                GameObject.Find("soundDog").GetComponent<AudioSource>().Play();
            }
            else
            {
                GameObject.Find("soundManScream").GetComponent<AudioSource>().Play();
            }
            anim.SetFloat("speed", 1.1f);
            state = 1;
            agent.speed = 6f;
            target = transform.position + new Vector3(Random.Range(-70, 70), 0, Random.Range(-70, 70));
        }


        if (i == 2)
        {
         
            // A flee started here uses the same sound, speed and random target within 70 units as
            // state 1.
            if (headButted > 2)
            {
                if (typeName == "dog")
                {
                    GameObject.Find("soundDog").GetComponent<AudioSource>().Play();
                }
                else
                {
                    GameObject.Find("soundManScream").GetComponent<AudioSource>().Play();
                }

                anim.SetFloat("speed", 1.1f);
                state = 1;
                agent.speed = 6f;
                target = transform.position + new Vector3(Random.Range(-70, 70), 0, Random.Range(-70, 70));

            }
            else
            {
                anim.SetFloat("speed", 1.1f);
                state = 2;
                agent.speed = 4.5f;
            }
        }
    }


    public void Shvashen()
    {
        isOn = false;
        agent.enabled = false;
    }

    /// <summary>
    /// Each call adds another 1.5-radius trigger, which lets OnTriggerEnter see contacts while
    /// onFire.
    /// </summary>
    public void Kinuli()
    {
        gameObject.tag = "Untagged";
        onFire = true;
        SphereCollider trigger = gameObject.AddComponent<SphereCollider>();
        trigger.isTrigger = true;
        trigger.radius = 1.5f;
    }


    public void Eats()
    {

        // Horse, dog and cat count as eaten animals; every other type counts as eaten human.
        if(itemType == ItemType.Horse || itemType == ItemType.Dog || itemType == ItemType.Cat)
        {
            MainConroller.Instance.taskController.IncrementItem(ItemType.EatAnimal);
        } else
        {
          MainConroller.Instance.taskController.IncrementItem(ItemType.EatHumen);
        }

        isOn = true;
        agent.enabled = true;
    }


    void OnTriggerEnter(Collider other)
    {
        if (onFire)
        {
            if (other.tag != "Player")
            {
                // A burning body that is already dead counts the kill, spawns an explosion and
                // destroys itself here.
                if (healthCurrent <= 0)
                {
                    MainConroller.Instance.taskController.IncrementItem(itemType);
                    MainConroller.Instance.taskController.IncrementItem(ItemType.Man);
                    Instantiate(explosionPrefab, transform.position, transform.rotation);                 
                    StartCoroutine(SetInactive());
                 
                    Destroy(gameObject);
                    Invoke("DestroyProjectile", 1);
                    // It stays off, so Update does not count this death a second time.
                    return;
                }
                // Otherwise it survived: the fire ends, the rigidbody goes kinematic again and the
                // agent takes over.
                onFire = false;
                gameObject.GetComponent<Rigidbody>().isKinematic = true;
                isOn = true;
                agent.enabled = true;
            }
        }
    }

    /// <summary>
    /// Same steps as the death branch in Update, with the two counters incremented in the opposite
    /// order.
    /// </summary>
    void DestroyProjectile()
    {
        Debug.Log("smeeeert!");
        isOn = false;
        agent.Stop();
        GetComponent<NavMeshAgent>().enabled = false;
        Invoke("Ressurection", 240);
        indicator.value = 0;
        indicator.Hide();
        
        MainConroller.Instance.taskController.IncrementItem(ItemType.Man);
        MainConroller.Instance.taskController.IncrementItem(itemType);
        StartCoroutine(SetInactive());

    }

}
