using UnityEngine;
using UnityEngine.EventSystems;

// Unity game

public class Movement : MonoBehaviour {

    private const float StoppingDistance = 1.5f; // If the distance to destination is smaller than this, will stop.

    public float WalkSpeed;
    public float RunSpeed;
    public float RoarTime;
    public float EatingTime;
    /// <summary>
    /// Scaled by deltaTime in touch mode. A value of 1 at 60 fps turns about 1.7% of the remaining
    /// angle per frame.
    /// </summary>
    public float lerpSpeed = 1f;
    
    float gameStartedTime;
    private AnimalController animalController;
    
    private Animator anim;
    private cam_cs cam;

    public bool AI;
    private bool run;
    private bool attack;
    private bool arrived;
    private bool rotateLeft;
    private bool rotateRight;
    private bool foward;
    public bool backward;

    private bool isDead; // Death bool and logic
    /// <summary>
    /// This is larger than the attack range (2, or 4.5 for rhino), so a player attack can kill an
    /// animal that is not attacking.
    /// </summary>
    private float dyingDistance = 7f;

    /// <summary>
    /// /// Moving criterias
    /// /// </summary>
    public bool Automatic; // type of motion

    public bool Touch;
    public bool Joistick;
    public bool onwater;

    private string animalName;

    int floorMask; // Filter to decide which object should be clickabled when player clicked
    
    /// <summary>
    /// / AI configue settings
    /// </summary>
    private float noticeDistance = 25f;
    private float attackDistance = 2f;
    private float runningDistance = 10f;

    public float turnAngle; // Phone verticle rotating angle
    public float speed;// Moving speed
    public float vScale;
    public float oldAngle = 0.0f;
    public float angle;


    public float randomMoveStartedTime = 0.0f; // move random
    public float randomMoveTime;
    public bool randomMove; // bool for random move

    //Clicked logic
    private Quaternion characterTargetRotation;
    private Vector3 destination;


    float rayLength = Mathf.Infinity;

    /// <summary>
    /// Update assigns "attack", "chase" and "randomMove". The comparisons are exact string matches,
    /// so spelling must agree everywhere.
    /// </summary>
    public string state = "idle"; // move state control

    void Start() { // Set the defalut setting for the character object
        gameStartedTime = Time.time;
        
        anim = GetComponent<Animator>(); // get animator's parameters for animal objects
        // Needs a scene object named exactly "Animal Controller"; otherwise GetComponent is called
        // on null and throws.
        animalController = GameObject.Find("Animal Controller").GetComponent<AnimalController>(); // get animalcontroller script
        animalName = GetComponent<ObjectManager>().getAnimalName();

        speed = 0;

        // arrived starts true so a click-to-move character stands still until the first valid
        // click.
        if (!Automatic) { // Prepare the floor mask for click-to-move, otherwise place the character at the start position
            floorMask = LayerMask.GetMask("Floor");
            arrived = true;
        }
        else {
            transform.position = animalController.getStartPosition();
        }

    }


    void Update() {
        if (Touch) { // Touch mode begining

            moveWithTouch();

            //Touch move logic
            transform.rotation = Quaternion.Slerp(transform.rotation, characterTargetRotation, lerpSpeed * Time.deltaTime);
            // Translate uses speed as distance per frame, not per second. At 60 fps a speed of 0.1
            // covers 6 units a second.
            transform.Translate(0, 0, speed);
        }

        if (Joistick) // Joistick mode begining
        { 
            if (animalController.isPlaying()) // If finished all animal killings, Stop moving
            {
                // Non-AI characters skip this block and only apply the turnAngle and speed set
                // through updateMove.
                if (AI) // If the character is for AI ( random moving), will not receive the user input ( Set by animal manager)
                {
                    if (isDead) // If the character is dead, stop all moves. will be disapperated
                    {
                        turnAngle = 0;
                        speed = 0;
                        stopWalk();
                        stopAttack();
                        stopRun();
                        stopEat();
                    }
                    else {

                        Vector3 playerPosition = animalController.getPlayerPosition();
                        float distance = Vector3.Distance(transform.position, playerPosition); // get the distance of the character between itself to the player for moving logic
                        
                        // Distance is measured in 3D, so height differences count toward the
                        // 25-unit notice range.
                        if (distance < noticeDistance) { // If is bigger than noticing distance, will random mode. noticing distance( like fow of mobas, defalut = 25)

                            float att = attackDistance;

                            if (animalName == "rhino") { // different animal with different attack moving logic
                                // Rhino attack range becomes 2 + 2.5 = 4.5 units.
                                att += 2.5f;
                            }

                            if (distance < att) { // Different attack style
                                state = "attack";
                            }
                            else {
                                // Level the target to the animal's height so LookRotation does not
                                // pitch it up or down.
                                playerPosition.y = transform.position.y;
                                setDestination(playerPosition);
                                state = "chase";
                            }
                        }
                        else
                        {
                            state = "randomMove";
                        }

                        // Runs after the state is chosen. The attack branch below tests !isDead,
                        // so an animal killed this frame does not attack, but a chase or random
                        // branch still runs once.
                        if (distance < dyingDistance && animalController.checkPlayerAttack()) { // If the player attacks within dying distance, the animal dies
                            // Dead the character logic
                            anim.SetBool("attack", false);
                            anim.SetBool("death", true);
                            angle = 0;
                            isDead = true;

                            GetComponent<ObjectManager>().killed(); // Notice the animal
                            // The tag changes immediately, but the object stays for 3 seconds,
                            // which leaves time for the "death" animator state.
                            tag = "Finish";
                            Destroy(gameObject, 3);
                        } 
                        
                        if (state == "randomMove") { // Random move begining, for Ai players.(npc player), will not move to player
                            
                            if(randomMoveStartedTime == 0) { // If not randomly moved already, then begin a random move, else continue the former random move.

                                randomMoveStartedTime = Time.time;

                                // Integer Range excludes the maximum, so this picks 0 to 3 with
                                // equal odds. The float range includes both ends.
                                int random = UnityEngine.Random.Range(0,4);
                                float randomAngle = UnityEngine.Random.Range(-2f,2f);

                                turnAngle = randomAngle;

                                switch(random) { 
                                    case 0: // Walk

                                        stopWalkBack();
                                        stopRun();
                                        stopEat();

                                        Walk();
                                        speed = getSpeed("walk");
                                        break;

                                    case 1: // Run

                                        stopWalkBack();
                                        stopEat();
                                        
                                        Walk();
                                        Run();
                                        speed = getSpeed("run");
                                
                                    break;

                                    case 2: // Nothing
                                        stopEat();
                                        stopWalk();
                                        stopRun();
                                        stopEat();

                                        turnAngle = 0;
                                        speed = 0;
                                    break;

                                    case 3:

                                        stopWalk();
                                        stopRun();

                                        Eat();
                                        turnAngle = 0;
                                        speed = 0;
                                    break;
                                    
                                }
                            }

                            // Speed and turnAngle keep their rolled values until randomMoveTime
                            // seconds have passed.
                            if (Time.time - randomMoveStartedTime > randomMoveTime) { // Stop moving for next move
                                randomMoveStartedTime = 0;
                            }

                        } 
                        else if (state == "chase") // Move forward to user's position
                        {

                            stopEat();

                            Walk();
                            Run();
    
                            // Steering comes from the lerp toward characterTargetRotation set by
                            // setDestination, so no frame turn is added.
                            turnAngle = 0;
                            speed = getSpeed("run");
                            transform.rotation = Quaternion.Lerp (transform.rotation, characterTargetRotation, 2.0f * Time.deltaTime); // lerp rotate to the right destination
                            
                        }
                        else if (state == "run") // Move forward to user's back direction
                        {

                             stopEat();

                            Walk();
                            Run();
    
                            turnAngle = 0;
                            speed = getSpeed("run");
                            transform.rotation = Quaternion.Lerp (transform.rotation, characterTargetRotation, 2.0f * Time.deltaTime); // lerp rotate to the right destination

                        }
                    
                        
                        if (state == "attack" && !isDead) {  // Attack logic beginning
                            stopWalk();
                            stopRun();
                            stopEat();

                            speed = 0;
                            turnAngle = 0;

                            // Different animal moving logic
                            if (animalName == "wildass") { // wildass runs back
                                // setRunningDestination reverses the direction, so with speed 0
                                // the wildass only turns its back to the player.
                                setRunningDestination(playerPosition);
                            }
                            else {
                                setDestination(playerPosition);
                            }

                            transform.rotation = Quaternion.Lerp (transform.rotation, characterTargetRotation, 2.0f * Time.deltaTime); // lerp rotate to the right destination
                            Attack();


                        } else {
                            // Every state other than attack clears the attack flag on each frame.
                            stopAttack();
                        }
                    }

                }

                // With t = 1 the lerp returns turnAngle exactly, so there is no smoothing here.
                angle = Mathf.Lerp(angle , turnAngle , 1f); // Take over the target turn angle
                oldAngle = angle;

                // Post-multiplying turns about the character's own up axis, angle degrees per
                // frame.
                transform.rotation *= Quaternion.Euler(0, angle, 0); // Rotating the character's object

                float moveSpeed = speed;
                if (onwater)
                {
                    // Example: a speed of 0.5 becomes 0.4 per frame while in water.
                    moveSpeed *= 0.8f; // Moving slower on water
                }

                transform.Translate(0,0,moveSpeed); // Moving the character's object     

            }
            else {

                // Force to stop the player
                stopWalk();
                stopRun();
                stopEat();
                stopAttack();
                stopWalkBack();

            }
            

        }

        if (Automatic) // Random moving, will not ask for user input
        {  
            moveAutomatic();
        }

    }

    // Detect where the character on water, and decrese the speed of the character
    void OnTriggerStay(Collider coll) {

        // Exact name match. Unity only sends trigger messages when one of the two colliders has a
        // Rigidbody.
        if (coll.transform.name == "Water")
        {
            onwater = true;
        }

    }

    void OnTriggerExit(Collider coll) {
        if (coll.transform.name == "Water")
        {
            onwater = false;
        }
    }

    // Receive angle and distance values as input, then function converts it to turnAngle and speed values that our engine understands.
    public void updateMove(float ang, float vScaleVal)
    {
        if (animalController.isPlaying()) // If not finished all kiilings, will move/roam
        {
            // Both must be exactly zero; a zero distance with a nonzero angle does not take this
            // branch.
            if (vScaleVal == 0 && ang == 0) // Staying in place with 0 speed if the distance and angle is zero
            {
                turnAngle = ang;
                stopWalk();
                stopRun();
                stopWalkBack();
                backward = false;
                speed = 0;
            }
            else {
                // Angles strictly between -120 and 120 move forward. Exactly ±120 and beyond go
                // backward.
                if (ang > -120 && ang < 120) // Move forward if the angle is in the region
                {
                
                // Example: 90° becomes a turn of 3° per frame.
                ang = ang / 30; // Transform the degree to angles

                turnAngle = ang;

                // A vScaleVal of zero or less with a nonzero angle only updates turnAngle; speed
                // and animator flags keep their last values.
                if (vScaleVal > 0 && vScaleVal <= 0.5) // Defalut as walking
                { 
                    stopWalkBack();

                    Walk();
                    stopRun();
                    speed = getSpeed("walk");
                }
                else if (vScaleVal > 0.5) // Running 
                {
                    stopWalkBack();

                    Walk();
                    Run();
                    speed = getSpeed("run");
                    speed *= 2;
                }
                }
                else // Move backwards
                {
                // Example: 150° gives 5, and turnAngle becomes -5, so steering is mirrored while
                // reversing.
                ang = ang / 30;

                turnAngle = -ang;

                if (vScaleVal > 0)
                {

                    // backward stays true until the input returns to (0, 0).
                    backward = true;

                    stopWalk();
                    stopRun();
                    
                    WalkBack();

                    speed = -getSpeed("walk");
                }
                
                }
            }

            // Stored only while playing; after play ends vScale keeps its last value.
            vScale = vScaleVal;
        }
    }

    /// <summary>
    /// Roar time and eating time getter
    /// </summary>
    /// <returns></returns>
    public float getRoarTime(){
        return RoarTime;
    }

    public float getEatingTime() {
        return EatingTime;
    }

    /// <summary>
    /// Any other type string falls back to 0.1.
    /// </summary>
    public float getSpeed(string type) { // Get different motion speeds
        switch(type) {

            case "walk":
                return WalkSpeed;
            case "run":
                return RunSpeed;
        
        }

        return 0.1f;
    }

    public bool isAttacking() {
        return getBool("attack");
    }

    /*
    * If animator flag is false, set to true. Else stay false. The method does not set anything to false.Use setFlag()
    */
    public void Attack() {
        // Start helpers like this one only set flags to true, and stop helpers only set them
        // false. Each checks first so an unchanged value is not written again.
        if (!getBool("attack"))
        {
            anim.SetBool("attack", true);
        }
    }

    public void Walk(){
        if (!getBool("walk")){
            anim.SetBool("walk", true);
        }
    }

    public void WalkBack(){
        if (!getBool("walkback")){
            anim.SetBool("walkback", true);
        }
    }

    public void Run(){
        if (!getBool("run")){
            anim.SetBool("run", true);
        }
    }

    public void Eat(){
        if (!getBool("eat")){
            anim.SetBool("eat", true);
        }
    }

    // below, we need to stop specific actions. Use these methods.
    public void stopWalk(){
        if (getBool("walk")){
            anim.SetBool("walk", false);
        }
    }

    public void stopWalkBack(){
        if (getBool("walkback")){
            anim.SetBool("walkback", false);
        }
    }

    public void stopRun(){
        if (getBool("run")){
            anim.SetBool("run", false);
        }
    }

    public void stopAttack(){
        if (getBool("attack"))
        {
            anim.SetBool("attack", false);
        }
    }

    public void stopEat()
    {
        if (getBool("eat"))
        {
            anim.SetBool("eat", false);
        }
    }

    public void rotateCharacterLeft(){
        rotateLeft = true;
    }

    public void rotateCharacterRight(){
        rotateRight = true;
    }

    public void endRotateLeft(){
        rotateLeft = false;
    }

    public void endRotateRight(){
        rotateRight = false;
    }

    public bool getBool(string name){
        return anim.GetBool(name);
    }

    private void moveWithTouch() {
        
       // Clicks over UI are ignored. This needs an EventSystem in the scene, or current is null.
       if (clicked() && !EventSystem.current.IsPointerOverGameObject())
            {     
                Vector2 touchPos = GetCurrentPosition();
                
                Ray camRay = Camera.main.ScreenPointToRay(touchPos);
                RaycastHit floorHit;

                // Only colliders on the "Floor" layer can set a destination, at any distance.
                if (Physics.Raycast(camRay, out floorHit, rayLength, floorMask))
                {
                    arrived = false;
                    setDestination(floorHit.point);
                }
            }

            Vector3 playerToMouse = destination;
            // Level the destination to the character's height so terrain height does not affect
            // the stop check.
            playerToMouse.y = transform.position.y;

            float distance = Vector3.Distance(transform.position, playerToMouse); // Get the distance of the where the destionation
            if (distance < StoppingDistance) {// If will stop, set the flag arrived to true
                arrived = true;
            }

            if (arrived)
                {
                    stopWalk();
                    speed = 0;
                }
                else {
                    Walk();
                    if (!run) {
                        speed = getSpeed("walk");
                    }
                    else {
                        speed = getSpeed("run");
                    }
                }

        
    }


    private void moveAutomatic() { // Random move

        
    }
    public void setDestination(Vector3 destination) { // Set the where will the character go
        this.destination = destination;
        
        Vector3 targetPosition = destination;
        targetPosition.y = transform.position.y;
       
        Vector3 desiredForward = targetPosition - transform.position;

        // If the target is at the character's own position, desiredForward is zero and gives no
        // direction.
        characterTargetRotation = Quaternion.LookRotation(desiredForward, transform.up); // Slerp asign
    }

    public void setRunningDestination(Vector3 enemyPosition) { // Running destination set to the enemy's back direciton
        Vector3 targetPosition = enemyPosition;
        targetPosition.y = transform.position.y;
       
        // Points from the enemy toward this character, so the target rotation faces away from the
        // enemy.
        Vector3 desiredForward = transform.position - targetPosition;

        characterTargetRotation = Quaternion.LookRotation(desiredForward, transform.up);// Slerp asign
    }

    public float getAngle(Transform player, Transform target)
    {
        var direction = target.position - player.position;
        // Vector3.Angle is unsigned from 0 to 180, so it cannot tell left from right.
        var angle = Vector3.Angle(direction, player.forward);
        return angle;
    }

    public bool clicked() // Touch the screen
    {
            if (Input.GetButtonUp("Fire1"))
            {
                return true;
            }
        return false;
    }

    public Vector2 GetCurrentPosition() // Get the touch position
    {
        // Pixel coordinates with the origin at the bottom-left of the screen.
        return Input.mousePosition;
    }
    
}
