using UnityEngine;
using Pool;
using Pool.Cameras;
using Pool.UI;


/// <summary>
/// Controla as animações e posionamento da vara de sinuca assim como o mecanismo
/// de acertar a bola.
/// </summary>
public class CueController : MonoBehaviour
{

	public enum ControlState
	{
		Normal,
		PlaceBall,
		StandUp
	}

	public enum CueState
	{
		Idle,				//Stopped, nothing happening
		PrepareToShoot,		//Shoot button was pressed, acquiring target power
		Shooting			//Shoot button was released, strike the ball in a while
	}

	/*
	 * Public Configuration Variables
	 */

	public bool resetAfterShot = true;
	public bool controllable = true;

	public AnimationCurve curveVelocity;
	public AnimationCurve curvePitch;
	public AnimationCurve curveYaw;

	public float offsetRadius = 0.015f;
	public Transform tipTransform;

	public float maxDistance = 0.25f;
	public float distanceSmooth = 10f;

	[Range(0f, 1f)]
	public float aimingPower = 0.75f;

	[Header("Pitch min")]
	public float camPitchMin = 9f;
	public float cuePitchMin = -6f;
	public float pivotYMin = 0.05f;
	public float camPosZMin = -0.42f;

	[Header("Pitch max")]
	public float camPitchMax = 21f;
	public float cuePitchMax = 13f;
	public float pivotXMax = 0.032f;
	public float pivotYMax = 0.125f;
	public float camRotYMax = 2.5f;
	public float camPosZMax = -0.35f;

	[Header("Sensitivity")]
	[Range(0.25f, 4f)]
	public float sensitivityYaw = 1f;
	[Range(0.25f, 4f)]
	public float sensitivityPitch = 1f;
	[Range(0.25f, 4f)]
	public float sensitivityShot = 1f;

	[Header("Touch controls")]
	public TouchArea touchAreaBall;
	public TouchArea touchAreaCam;
	public TouchArea touchAreaCue;

	public Vector2 offset;
	public bool aiEnabled = false;

	public float minDistance;

	public float pivotXMin;
	public float camRotYMin;

	[Range(0f, 1f)]
	public float pitch;

	[Range(-90f, 270f)]
	[Header("AI control")]
	public float aiYaw;
	[Range(3f, 34f)]
	public float aiPitch;
	[Range(0f, 9f)]
	public float aiPower;
	[Range(-14f, 14f)]
	public float aiOffsetX;
	[Range(-14f, 14f)]
	public float aiOffsetY;

	//Referências necessárias para que as variáveis acima tenham controle sobre a
	//interface do jogo
	private PoolManager poolManager;
	private Transform ballTransform;
	private Transform camTransform;
	private Transform pivotTransform;
	private Animator cueAnimator;
	private CueProtector cueProtector;
	private FreeLookCam freeLookCam;
	private TableOverviewCam tableOverviewCam;
	private OrbitCam orbitCam;

	//Carrega outros componentes do Cực Cue como Animator e Cameras
	private void Awake()
	{
		//Referencias para o cenario e a sinuca
		poolManager = GameObject.Find("PoolManager").GetComponent<PoolManager>();
		ballTransform = poolManager.balls[0];

		//Referencias para as cameras
		camTransform = Camera.main.transform;
		pivotTransform = camTransform.parent;

		//Referencias para animacoes da vara e movimento da camera
		cueAnimator = GetComponentInChildren<Animator>();

		cueProtector = transform.parent.parent.GetComponent<CueProtector>();
		freeLookCam = transform.parent.parent.GetComponent<FreeLookCam>();
		tableOverviewCam = transform.parent.parent.GetComponent<TableOverviewCam>();
		orbitCam = transform.parent.parent.GetComponent<OrbitCam>();
	}

	private CueState cueState;
	private ControlState controlState;
	private Shot shot;

	/*
	 * Inclinacao atual da vara (pitch)
	 */
	private float angle = 0f;

	/*
	 * Lateral distance of the cue from the player.
	 */
	private float distance = 0f;

	/*
	 * Target lateral distance of cue from the player (same as distance above).
	 */
	private float targetDistance = 0f;

	/*
	 * Indica se a forca esta sendo reduzida enquanto a tecla de tacada
	 * e mantida pressionada
	 */
	private bool powerReversed = false;

	private float pointerPosX = 0f;
	private float pointerPosY = 0f;

	//• Executada no inicio (método herdado)
	// Define a inclinacao inicial da vara e o estado ocioso
	void Start()
	{   
		angle = cuePitchMin;
		cueState = CueState.Idle;
	}

	//• Executada Sempre que ocorre o evento de verificação do game Loop (método herdado)
	private void Update()
	{
		// Input is ignored while a shot replays, while standing up, or outside the Playing match
		// state, so nothing moves the cue or camera mid-replay.
		if(poolManager.IsShotReplaying() || controlState == ControlState.StandUp
			|| poolManager.GetMatchState() != MatchState.Playing){
			return;
		}

		//Grab the first touch in the screen
		Touch t = new Touch();
		// Only the first touch is read; t stays a default Touch when there is none, so every touch
		// test is also gated on hasMeaningfulTouch.
		bool hasMeaningfulTouch = Input.touchSupported && Input.touchCount > 0;
		if(hasMeaningfulTouch){
			t = Input.GetTouch(0);
		}
		
		float yaw = 0f;

		if(controllable){
			//Verifica se o Jogador está interagindo com a camera
			bool isAddingSpin = Input.GetKey(poolManager.keyAddSpin);

			// Right mouse grabs the view only while the spin key is up; with the spin key held the
			// same button moves the aiming point instead.
			bool viewGrabPressed = Input.mousePresent && Input.GetMouseButtonDown(1) && !isAddingSpin
				|| hasMeaningfulTouch && touchAreaCam.ContainsTouch(t.position) && t.phase == TouchPhase.Began
				&& controlState == ControlState.Normal;

			bool viewGrabbing = Input.mousePresent && Input.GetMouseButton(1) && !isAddingSpin
				|| hasMeaningfulTouch && touchAreaCam.ContainsTouch(t.position) &&
				(t.phase == TouchPhase.Moved || t.phase == TouchPhase.Stationary) &&
				controlState == ControlState.Normal;

			//Verifica se jogador estou movendo a tela com mouse ou dedo em telas sensiveis ao toque

			if(viewGrabPressed)
			{
				//Armazena ultima posicao em X e Y do mouse ou toque
				if(Input.mousePresent)
				{
					pointerPosX = Input.mousePosition.x;
					pointerPosY = Input.mousePosition.y;
				}

				// Touch is checked after mouse, so on a device with both the touch position wins.
				if(hasMeaningfulTouch)
				{
					pointerPosX = t.position.x;
					pointerPosY = t.position.y;
				}
			}
			else if(viewGrabbing)
			{
				float x = 0f;
				float y = 0f;

				//Calcula a diferenca de X e Y entre a ultima posicao da tela onde houve toque
				if(Input.mousePresent){
					x = Input.mousePosition.x - pointerPosX;
					y = Input.mousePosition.y - pointerPosY;
				}

				if(hasMeaningfulTouch){
					x = t.position.x - pointerPosX;
					y = t.position.y - pointerPosY;
				}

				//Posicionando a camera no eixo horizontal (yaw)
				float ratio = Mathf.Clamp(Mathf.Abs(x) / (Screen.width / 4f), 0f, 1f);
				yaw = Mathf.Clamp(sensitivityYaw * curveYaw.Evaluate(ratio) / 8f * (x > 0f ? 1 : -1), -1f, 1f);

				//Posicionando a camera no eixo vertical (pitch)
				if((y < 0f && cueProtector.CanReducePitch()) || y > 0f){
					ratio = Mathf.Clamp(Mathf.Abs(y) / (Screen.height / 3f), 0f, 1f);
					// Pitch accumulates while dragging and stays within 0..1, where 0 maps to the
					// Pitch min settings and 1 to Pitch max.
					pitch = Mathf.Clamp(pitch + sensitivityPitch * curvePitch.Evaluate(ratio) / 16f * (y > 0f ? 1 : -1), 0f, 1f);
				}
			}

			float horizontal = Input.GetAxis("Horizontal");
			float vertical = Input.GetAxis("Vertical");

			//Camera controls
			if(controlState == ControlState.Normal)
			{
				//Ajuste da posição manual da mira
				if(isAddingSpin){
					// Keyboard spin moves the tip 0.001 per unit of axis per frame, held inside
					// offsetRadius.
					offset = Vector2.ClampMagnitude(offset + new Vector2(horizontal, vertical) * 0.001f, offsetRadius);
				}else{
					//Controle da camera para olhar para as laterais
					yaw += horizontal * 0.05f;
					pitch = Mathf.Clamp(pitch + vertical * 0.01f, 0f, 1f);
				}
			}
			else if(controlState == ControlState.PlaceBall)
			{
				//Ball placement
				Point p = new Point((double) horizontal * 0.01, (double) vertical * 0.01);
				// The angle passed converts the camera's Y euler into the table angle convention;
				// for a camera Y of 0 it is -180.
				poolManager.PlaceCueBall(p, -(freeLookCam.transform.eulerAngles.y + 270) + 90);
			}
		}
		else if(aiEnabled)
		{
			//Make the camera look the AI specified angle
			freeLookCam.SetLookAngle(-aiYaw + 270);

			// AI pitch is given as total degrees; with defaults the range is 9-6=3 to 21+13=34,
			// matching aiPitch's 3..34 range, and it is mapped onto 0..1.
			float minPitch = camPitchMin + cuePitchMin;
			float maxPitch = camPitchMax + cuePitchMax;
			pitch = Mathf.Clamp((aiPitch - minPitch) / (maxPitch - minPitch), 0f, 1f);
		}

		//Adjust the yaw and pitch of the camera and the cue
		AdjustYawAndPitch(yaw, pitch);

		if(controllable)
		{
			// Read again because the camera block above is skipped when not controllable; both
			// reads see the same key state this frame.
			bool isAddingSpin = Input.GetKey(poolManager.keyAddSpin);
			//Aiming integration
			//Check if the player started grabbing the aiming point or if he's
			//changing the aiming point
			bool aimingPointPressed = Input.mousePresent && Input.GetMouseButtonDown(1) && isAddingSpin
				|| hasMeaningfulTouch && touchAreaBall.ContainsTouch(t.position) && t.phase == TouchPhase.Began;

			bool aimingPointGrabbing = Input.mousePresent && Input.GetMouseButton(1) && isAddingSpin
				|| hasMeaningfulTouch && touchAreaBall.ContainsTouch(t.position) &&
				(t.phase == TouchPhase.Moved || t.phase == TouchPhase.Stationary);
	
			if(aimingPointPressed)
			{
				//Store the last mouse/touch position
				if(Input.mousePresent)
				{
					pointerPosX = Input.mousePosition.x;
					pointerPosY = Input.mousePosition.y;
				}
				
				if(hasMeaningfulTouch)
				{
					// On touch the anchor is the centre of the ball area, so the offset tracks the
					// finger's position on the ball rather than the drag distance.
					Vector2 c = touchAreaBall.GetCenter();
					pointerPosX = c.x;
					pointerPosY = c.y;
				}
			}
			else if(aimingPointGrabbing)
			{
				float width = 0f;
				float height = 0f;
				float qdX = 0f;
				float qdY = 0f;

				//Calculate the difference in X and Y between the last mouse/touch position
				if(Input.mousePresent)
				{
					width = Screen.width / 8f;
					height = Screen.height / 8f;

					qdX = Input.mousePosition.x;
					qdY = Input.mousePosition.y;
				}

				if(hasMeaningfulTouch)
				{
					width = touchAreaBall.GetWidth() / 2f;
					height = touchAreaBall.GetHeight() / 2f;

					qdX = t.position.x;
					qdY = t.position.y;
				}
				Vector2 last = new Vector2(pointerPosX, pointerPosY);
				// A drag of width (an eighth of the screen for mouse) moves the tip by the full
				// offsetRadius; for example 0.015 at that distance.
				float x = (qdX - last.x) / width * offsetRadius;
				float y = (qdY - last.y) / height * offsetRadius;

				//Move the aiming point (clamp it's position within the aiming circle)
				offset = Vector2.ClampMagnitude(new Vector2(x, y), offsetRadius);
			}
		}
		else if(aiEnabled)
		{
			//Make the aiming point stay in the user specified position
			offset = Vector2.ClampMagnitude(new Vector2(aiOffsetX, aiOffsetY) / 1000f, offsetRadius);
		}

		/**
		 * Shooting behaviours
		 */
		targetDistance = Mathf.Clamp(targetDistance, minDistance, maxDistance);
		// Pulling back smooths twice as fast as returning; when target is 0 the slower rate drives
		// the forward stroke that Shooting waits on.
		distance = Mathf.Lerp(distance, targetDistance, Time.deltaTime * (targetDistance > 0f ? 2f * distanceSmooth : distanceSmooth));
		// The cue sits behind the ball along its forward axis by distance, shifted sideways and up
		// by the spin offset.
		transform.position = ballTransform.position - transform.forward * distance + transform.right * offset.x + transform.up * offset.y;

		// Shot params are refreshed every frame with the aiming power, so the poolManager always
		// holds a preview of the current aim.
		CalculateShotParams(curveVelocity.Evaluate(aimingPower) * (float) poolManager.maxVelocity);
		switch(controlState)
		{
			case ControlState.Normal:
				switch(cueState)
				{
					case CueState.Idle:
						if(controllable)
						{
							bool shotPressed = (Input.mousePresent && Input.GetMouseButtonDown(0)) ||
								Input.GetKeyDown(poolManager.keyTakeShot) ||
								(hasMeaningfulTouch && touchAreaCue.ContainsTouch(t.position) && t.phase == TouchPhase.Began);
							if(shotPressed)
							{
								powerReversed = false;
								cueState = CueState.PrepareToShoot;
							}
						}
						else if(aiEnabled)
						{
							// The AI starts a shot only with positive power; its power is then
							// applied while in PrepareToShoot.
							if(aiPower > 0) cueState = CueState.PrepareToShoot;
						}
						break;
					case CueState.PrepareToShoot:
						if(controllable)
						{
							//Check if the shot button is being hold down or released
							bool shotHold = (Input.mousePresent && Input.GetMouseButton(0)) ||
								Input.GetKey(poolManager.keyTakeShot) ||
								(hasMeaningfulTouch && (t.phase == TouchPhase.Moved || t.phase == TouchPhase.Stationary));

							bool shotReleased = (Input.mousePresent && Input.GetMouseButtonUp(0)) ||
								Input.GetKeyUp(poolManager.keyTakeShot) || 
								(hasMeaningfulTouch && t.phase == TouchPhase.Ended);

							// Hold is checked before release, so a release in the same frame as a
							// still-held key does not shoot.
							if(shotHold)
							{
								//Ignore mouse movement input if on a touch screen
								if(Input.mousePresent){
									//Get the force from the vertical mouse movement
									float wheelInput = Input.GetAxis("Mouse Y");
									//Boost/Reduce the velocity
									targetDistance -= wheelInput * 0.05f * sensitivityShot;
								}
								
								//Check if the shot key is being held down
								if(Input.GetKey(poolManager.keyTakeShot))
								{
									//Check if the power was reversed
									if(!powerReversed)
									{
										//Check if the target power reached the maximum level
										//Increase power
										if(targetDistance < maxDistance){
											targetDistance += 0.0025f * sensitivityShot;
											
										}else{
											//Reverce power
											powerReversed = true;
										}
									}
									else
									{
										//Check if the target power reached the minimum level
										//Decrease power
										if(targetDistance > minDistance){
											targetDistance -= 0.0025f * sensitivityShot;
											
										}else{
											//Put power back to normal
											powerReversed = false;
										}
									}
								}
								
								//Check if the platform has touch capabilities
								if(hasMeaningfulTouch)
								{
									// Touch height sets power directly: a finger at the bottom
									// gives full pull, at the top none.
									float relativeDistance = 1 - t.position.y / Screen.height;
									targetDistance = maxDistance * relativeDistance;
								}
							}
							//Check if a previous hold was just released
							else if(shotReleased)
							{
								//Strike the ball with the target velocity
								Shoot();
							}
						}
						else if(aiEnabled)
						{
							// AI power in velocity units is scaled to pull distance; aiPower equal
							// to maxVelocity gives maxDistance.
							targetDistance = maxDistance * (aiPower / (float) poolManager.maxVelocity);
						}
						break;
					case CueState.Shooting:
						// The shot is replayed only once the cue has come forward to near the
						// ball, so the stroke animation precedes the ball motion.
						if(distance <= 0.05f)
						{
							if(shot != null)
							{
								poolManager.StartReplay(shot);
								//Everything is setup, start the pull animation
								Pull();

								//Disable camera movement (yaw and pitch controls) - For devices with low
								//performance, this can guarantee that the shot replay will be smooth
								freeLookCam.enabled = false;
								cueProtector.enabled = false;
								
								//Activate the top down camera - this camera will shake while the replay
								//is taking place
								tableOverviewCam.Activate(-freeLookCam.transform.eulerAngles.y + 270);
							}
							// Returns to Idle even when no shot was calculated, so a failed shot
							// does not leave the state stuck.
							cueState = CueState.Idle;
						}
						break;
				}
				break;
			case ControlState.PlaceBall:
				if(controllable)
				{
					//Camera touch tracking
					bool camPressed = (Input.mousePresent && Input.GetMouseButtonDown(0))
						|| (hasMeaningfulTouch && touchAreaCam.ContainsTouch(t.position) && t.phase == TouchPhase.Began);
					bool camGrabbing = (Input.mousePresent && Input.GetMouseButton(0))
						|| (hasMeaningfulTouch && touchAreaCam.ContainsTouch(t.position) &&
						(t.phase == TouchPhase.Moved || t.phase == TouchPhase.Stationary));
		
					if(camPressed)
					{
						//Store last mouse/touch position
						if(Input.mousePresent)
						{
							pointerPosX = Input.mousePosition.x;
							pointerPosY = Input.mousePosition.y;
						}

						if(hasMeaningfulTouch)
						{
							pointerPosX = t.position.x;
							pointerPosY = t.position.y;
						}
					}
					else if(camGrabbing)
					{
						float x = 0f;
						float y = 0f;

						//Calculate the difference in X and Y between the last mouse/touch position
						if(Input.mousePresent)
						{
							x = Input.mousePosition.x - pointerPosX;
							y = Input.mousePosition.y - pointerPosY;
						}

						if(hasMeaningfulTouch)
						{
							x = t.position.x - pointerPosX;
							y = t.position.y - pointerPosY;
						}

						//Position the ball (must be inside the table's bounds)
						float xRatio = Mathf.Clamp(Mathf.Abs(x) / (Screen.width / 2f), 0f, 1f);
						float yRatio = Mathf.Clamp(Mathf.Abs(y) / (Screen.height / 2f), 0f, 1f);

						// Yaw sensitivity and curve also drive ball placement; a half-screen drag
						// gives a step of sensitivityYaw times the curve at 1, over 32.
						Point p = new Point(sensitivityYaw * curveYaw.Evaluate(xRatio) / 32f * (x > 0 ? 1 : -1),
							sensitivityYaw * curveYaw.Evaluate(yRatio) / 32f * (y > 0 ? 1 : -1));
						poolManager.PlaceCueBall(p, -(freeLookCam.transform.eulerAngles.y + 270) + 90);
					}
				}
				else if(aiEnabled)
				{
				}
				break;
			case ControlState.StandUp:
				break;
		}
	}

	/// <summary>
	/// Calcula os parametros da tacada a partir da posicao da ponta da vara, orientacao 
	/// da camera e velocidaded da tacada.
	/// </summary>
	private void CalculateShotParams(double velocity)
	{
		//Convert offset unit into transform.local unit
		ShotParams sp = new ShotParams(offset.x * 1000, offset.y * 1000, freeLookCam.m_TiltMax + angle, 
		                               -freeLookCam.transform.eulerAngles.y + 270, velocity);

		poolManager.SetShotParams(sp);
	}

	/// <summary>
	/// All camera and cue settings are lerped from one 0..1 pitch so they stay in step.
	/// </summary>
	private void AdjustYawAndPitch(float yaw, float pitch)
	{
		float camPitch = Mathf.Lerp(camPitchMin, camPitchMax, pitch);
		float pivotX = Mathf.Lerp(pivotXMin, pivotXMax, pitch);
		float pivotY = Mathf.Lerp(pivotYMin, pivotYMax, pitch);
		angle = Mathf.Lerp(cuePitchMin, cuePitchMax, pitch);
		float camRotY = Mathf.Lerp(camRotYMin, camRotYMax, pitch);
		float camPosZ = Mathf.Lerp(camPosZMin, camPosZMax, pitch);
		
		//Change the camera freeLookCam stats
		freeLookCam.SetX(yaw);
		freeLookCam.m_TiltMax = camPitch;
		freeLookCam.m_TiltMin = -camPitch;
		
		pivotTransform.localPosition = new Vector3(pivotX, pivotY, pivotTransform.localPosition.z);
		// Only X is set from angle; Y and Z are kept.
		transform.localEulerAngles = new Vector3(angle, transform.localEulerAngles.y, 
		                                         transform.localEulerAngles.z);
		camTransform.localEulerAngles = new Vector3(camTransform.localEulerAngles.x,
		                                            camRotY, camTransform.localEulerAngles.z);
		camTransform.localPosition = new Vector3(camTransform.localPosition.x,
		                                         camTransform.localPosition.y, camPosZ);
	}

	public float GetPower()
	{
		// Power is the current smoothed pull, not the target, so it lags input.
		return distance / maxDistance;
	}

	public bool IsAnimating()
	{
		// Any animator state other than Idle on layer 0 counts as animating.
		return !cueAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle");
	}

	public ControlState GetControlState()
	{
		return controlState;
	}

	public void SetControlState(ControlState cs)
	{
		controlState = cs;
	}

	/// <summary>
	/// Executa a animacao da vara de sinuca, movendo-a para tras e preparanto-a para
	/// executar a tacada
	/// </summary>
	public void Pull()
	{
		//Play animation
		cueAnimator.SetTrigger("Pull");
	}

	/// <summary>
	/// Executa a animacao da vara de sinuca, movendo-a para frente e executando a
	/// tacada
	/// </summary>
	public void Push()
	{
		//Play animation
		cueAnimator.SetTrigger("Push");
	}

	//• Muda o modo de execução para exibição da câmera de acompanhamento do ponto de vista do jogador
	public void StandUp()
	{
		//Disable movement - force it to look the table
		freeLookCam.enabled = false;
		cueProtector.enabled = false;

		//Activate orbit mode, focusing on the ball
		orbitCam.StartOrbit(ballTransform.position);

		//Restore the pitch to the minimum
		pivotTransform.localEulerAngles = new Vector3(camPitchMin, pivotTransform.localEulerAngles.y, 
		                                              pivotTransform.localEulerAngles.z);
	}

	//• Retorna a execução da sinuca para o modo de câmera de acompanhamento
	public void GetBack()
	{
		//Disable orbit mode
		orbitCam.StopOrbit();

		//Enable movement
		cueProtector.enabled = true;
		freeLookCam.enabled = true;
	}

	/// <summary>
	/// Prepara o estado da vara de sinuca para a proxima tacada em caso de
	/// o pano estar livre (sem nenhuma bola caida)
	/// </summary>
	public void PrepareNextShot()
	{
		// With resetAfterShot off, spin and pitch carry into the next shot.
		if(resetAfterShot)
		{
			//Reset the cueball position
			offset = Vector2.zero;
			
			//Reset the pitch every time the player does a shot
			pitch = 0f;
		}

		//Reset the view to the default position
		freeLookCam.SetLookAngle((float) poolManager.GetGameState().calculateNextShotAngle());

		//Deactivate the top down camera
		tableOverviewCam.Deactivate();
		cueProtector.enabled = true;
		freeLookCam.enabled = true;

		//Play no hit animation
		Push();
	}

	/// <summary>
	/// Prepara o estado inicial caso tenha ganho a partida
	/// </summary>
	public void Won()
	{
		if(resetAfterShot)
		{
			//Reset the cueball position
			offset = Vector2.zero;
			
			//Reset the pitch every time the player does a shot
			pitch = 0f;
		}

		//Deactivate the top down camera
		tableOverviewCam.Deactivate();
	}

	/// <summary>
	/// Muda o modo de execucao do AT para o modo de Tacada e executa a tacada caso
	/// a velocidade seja maior que 0. A simulacao inicia aqui
	/// </summary>
	public void Shoot()
	{
		// A pull under 0.01 cancels the shot and returns to Idle instead of striking.
		cueState = distance > 0.01f ? CueState.Shooting : CueState.Idle;
		if(cueState == CueState.Shooting)
		{
			//Calculate the velocity of the cue based on the pull pack's distance
			float velocity = curveVelocity.Evaluate(distance / maxDistance) * (float) poolManager.maxVelocity;
			CalculateShotParams(velocity);
			shot = poolManager.CalculateShot();
		}

		//Start the backswing to Shooting
		targetDistance = 0;
	}

	/// <summary>
	/// Returns true while any AI parameter differs from the target by more than 0.01, easing the AI
	/// values toward it a little each frame.
	/// </summary>
	public bool Adjust(ShotParams tp)
	{
		float velocity = curveVelocity.Evaluate(distance / maxDistance) * (float) poolManager.maxVelocity;
		CalculateShotParams(velocity);
		ShotParams sp = poolManager.GetShotParams();

		bool adjust = Mathf.Abs((float) (sp.a - tp.a)) > 0.01f
			|| Mathf.Abs((float) (sp.b - tp.b)) > 0.01f
			|| Mathf.Abs((float) (sp.theta - tp.theta)) > 0.01f
			|| Mathf.Abs(Mathf.DeltaAngle((float) sp.phi, (float) tp.phi)) > 0.01f 
			|| Mathf.Abs((float) (sp.v - tp.v)) > 0.01f;

		if(adjust)
		{
			aiYaw = Mathf.Lerp(aiYaw, (float) tp.phi, Time.deltaTime * 5f);
			aiPitch = Mathf.Lerp(aiPitch, (float) tp.theta, Time.deltaTime * 5f);
			aiOffsetX = Mathf.Lerp(aiOffsetX, (float) tp.a, Time.deltaTime * 5f);
			aiOffsetY = Mathf.Lerp(aiOffsetY, (float) tp.b, Time.deltaTime * 5f);
			aiPower = Mathf.Lerp(aiPower, (float) tp.v, Time.deltaTime * 5f);
		}

		return adjust;
	}
}
