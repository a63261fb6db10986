/*
 * Runs one match between a human paddle and an AI paddle, judging each shot from collision
 * callbacks and keeping tennis-style point, game and match scores. OnPlayerHitBall, OnBallHitNet
 * and OnBallHitTable update shared rally state (activePlayer, numShotsInPoint,
 * ballHitOpponentSide, netHit), and OnBallHitTable, FixedUpdate and OnBallOut turn that state into
 * a fault, a let or a point. AwardPointToPlayer updates the Score and then starts the next serve
 * through a UI message callback. When a player has two games, OnGameWon reports the result, saves
 * stats and rewards, and then loads the next scene, possibly after a rating prompt.
 */
using UnityEngine;
using System.Collections;

public class MatchController : MonoBehaviour
{
	public class MatchParameters
	{
		/// <summary>
		/// Read by Start for the AI difficulty and by OnGameWon, where its integer value scales the
		/// score reward.
		/// </summary>
		public PlayerInventory.Item difficulty = PlayerInventory.Item.HardModeItem;
		public int player1Flag;
		public int player2Flag;
		public MatchController.GameMode gameMode;

		public static MatchController.MatchParameters CreateDefault(){
			return new MatchController.MatchParameters();
		}
	}

	public class Player
	{
		public GameObject gameObject;
		public Transform transform;
		public PlayerBase script;
		public float sideSign;

		/// <summary>
		/// Takes the paddle's controller script, trying the player controller before the AI
		/// controller. sideSign records which half of the table the paddle stands on: negative z
		/// gives -1, and z of 0 or above gives 1.
		/// </summary>
		public void InitWithGameObject(GameObject obj)
		{	
			gameObject = obj;
			script = gameObject.GetComponent<PlayerPaddleController>();
			if(script == null)
				script = gameObject.GetComponent<AIPlayerController>();
			transform = gameObject.transform;

			sideSign =  Mathf.Sign(transform.position.z);
		}
	}

	/// <summary>
	/// Holds the setup for the next match, and is read through InitParameters.
	/// </summary>
	public static MatchController.MatchParameters parameters = null;

	public enum GameMode
	{
		GameModeArcade,
		GameModeLeague,
		GameModeTournament
	}

	public AudioSource mySource;
	public AudioClip pointWon;
	private HandController hand;
	private bool netHit = false;
	private bool paused = false;
	private bool gameComplete = false;

	public Player player1, player2;
	public Player activePlayer;
	public Player playerThatServesInCurrentPoint;
	public int servesLeftTillChangeServer;
	public BallHolder ball;
	public TableHolder table;
	public bool ballHitOpponentSide;
	public bool isServe;
	public int numShotsInPoint = 0;
	public int numBallContactsWithTableInShot = 0;
	private bool ballInGame = false;
	private int serveSide = -1;
	private int serveFaults = 0;
	private float inactivity = 0;
	public float inactivityBeforeTutorial = 10f;
	public MatchUI ui;
	public Score score;
	private bool canShowTutorial = true;
	private bool isPlayerWinner = false;

	public static MatchController Find(){
		var obj = GameObject.Find("Match");
		return obj.GetComponent<MatchController>();
	}	

	/// <summary>
	/// When nothing has been assigned, each read builds a fresh default that is not stored.
	/// </summary>
	public static MatchController.MatchParameters InitParameters	{
		get { return MatchController.parameters ?? MatchController.MatchParameters.CreateDefault(); }
		set {MatchController.parameters = value; }
	}

	public int ServeSide 
	{
		get { return this.serveSide; }
	}

	public int ServeFaults 
	{
		get { return this.serveFaults; }
	}

	public bool IsPaused
	{
		get { return this.paused; }
	}

	public Player shootingPlayer
	{
		get 
		{
			return this.activePlayer;
		}
	}

	public Player playerThatLastTouchedBall
	{
		get
		{
			// Returns the player who is not active. activePlayer switches to the receiver on every
			// hit, so this is the player who hit last.
			return this.activePlayer == this.player1 ? this.player2 : this.player1;
		}
	}

	public bool isBallInGame
	{
		get { return this.ballInGame; }
	}

	private bool shouldShowRateWheneverPossible(){
		return PlayerSettings.instance.CanAskForRateAppOnStart ();
	}

	/// <summary>
	/// Runs when the app returns to the foreground, so the game is not resumed unprompted; the
	/// rating layer takes the place of the pause menu when the app may ask for a rating.
	/// </summary>
	void OnApplicationPause(bool paused) {
		if(!paused){
			if(this.shouldShowRateWheneverPossible()){
				this.ui.showRateLayer();
			}else{
				this.ui.showPauseMenu();
			}
		}
	}

	void Awake()
	{
		this.hand = GameObject.Find("Hand").GetComponent<HandController>(); 
		this.serveSide = -1;
		// timeScale is global and onPause sets it to 0, so it is restored here in case a scene was
		// loaded while paused.
		Time.timeScale = 1f;
		this.score = new Score();
		this.player1 = new MatchController.Player();
		this.player1.InitWithGameObject(GameObject.Find("Paddle"));
		this.player2 = new MatchController.Player();
		this.player2.InitWithGameObject(GameObject.Find("AIPaddle"));
		this.ball = MatchController.BallHolder.Create();
		this.table = MatchController.TableHolder.Create();
		this.ui = this.gameObject.AddComponent<MatchUI>();

		// The rating layer can also open from OnApplicationPause, so the scene is left only once
		// the match is over.
		this.ui.onRateComplete += delegate() {
			if(this.gameComplete){
				this.LoadNextLevel();
			}
		};

		this.ui.onPause += delegate() {
			this.paused = true;
			Time.timeScale = 0f;
		};

		this.ui.onResume += delegate() {
			this.paused = false;
			Time.timeScale = 1f;
		};
	}

	public void OnPlayerHitBall(GameObject gameObject)
	{
		this.hand.StopIndicating();

		// Contacts between points, for example while a "Fault" message is showing, are ignored.
		if(!this.ballInGame)
			return;

		// On a serve any paddle contact counts; after that, only the player whose turn it is can
		// play the ball.
		if(!this.isServe && gameObject != this.activePlayer.gameObject)
			return;

		Debug.Log("Num shots in point" + this.numShotsInPoint);
		// A served ball that clipped the net and reached the receiver without bouncing on their
		// side is replayed as a let.
		if(this.numShotsInPoint == 1 && this.netHit && !this.ballHitOpponentSide){
			this.OnNet();
			return;
		}

		this.netHit = false;
		this.canShowTutorial = false;
		this.numShotsInPoint++;
		this.numBallContactsWithTableInShot = 0;
		// The turn passes to the opponent of the hitter, who must now return the ball.
		this.activePlayer = gameObject == this.player1.gameObject ? this.player2 : this.player1;
		this.ballHitOpponentSide = false;
		this.isServe = false;
		this.activePlayer.script.OnBecomeActivePlayer();
	}

	public void OnBallHitNet()
	{
		this.netHit = true;
	}

	public void OnBallHitTable()
	{
		if(!this.ballInGame)
			return;

		float z = this.ball.transform.position.z;
		// The test is against the side of the player due to hit next, so a landing on the hitter's
		// own half counts as not in the player's side. A ball exactly on the net line (z == 0)
		// counts as in the player's side.
		bool ballInPlayerSide = z == 0 || Mathf.Sign(z) == this.activePlayer.sideSign;
		bool isFirstBallBounce = this.numShotsInPoint <= 1;
		
		if(!ballInPlayerSide){
			this.OnBallOut();
		}else if(!this.table.isPositionInGame(this.ball.transform.position)){
			this.OnBallOut();
		}else if(ballInPlayerSide && this.ballHitOpponentSide){
			if(isFirstBallBounce && this.netHit){
				this.OnNet();
			}else{
				this.OnBallDoubleHit();
			}
		}else if(ballInPlayerSide && isFirstBallBounce  && !this.table.isPositionInServeRegion(this.ball.transform.position, this.serveSide)){
			this.OnBallOut();
		}else if(ballInPlayerSide){
			// First valid bounce; any later bounce on this half is handled by the branch above.
			this.ballHitOpponentSide = true;
		}else{
			this.OnBallOut();
		}

		this.numBallContactsWithTableInShot++;
	}

	// Use this for initialization
	void Start () {
		// Player2 is taken to have an AIPlayerController; a null here would fail on the next line.
		AIPlayerController aiController = this.player2.script as AIPlayerController;
		aiController.SetDifficulty(MatchController.InitParameters.difficulty);

		var settings = PlayerSettings.instance;
		this.canShowTutorial = !settings.Model.shownTutorial;
		this.ui.Init(InitParameters.player1Flag, InitParameters.player2Flag);
		// The first serve waits until the start message has finished.
		this.ui.showMessage(this.ui.gameStartLabel, new MatchUI.OnCompleteDelegate(delegate {
			this.StartServe();
		}));

		// The tutorial flag is saved as shown as soon as a match starts with it enabled, so later
		// matches start without it.
		if(this.canShowTutorial){
			settings.Model.shownTutorial = true;
			settings.Save();
		}

		Analytics.instance.ReportMatchStart(InitParameters.gameMode.ToString());
		Ads.instance.hideBanner(false);
	}

	private Player OtherPlayer(Player player)
	{
		return player == player1 ? player2 : player1;
	}

	/// <summary>
	/// Replays the serve with the same server and serveSide. A fault counts toward the second-fault
	/// rule in OnBallOut, and a let does not.
	/// </summary>
	private void RestartServe(bool increaseServeFaults)
	{
		if(increaseServeFaults)
			this.serveFaults++;
		this.StartServeWithPlayer(this.playerThatServesInCurrentPoint);
	}

	/// <summary>
	/// Used at the end of each game; the server switches when servesLeftTillChangeServer is zero or
	/// below.
	/// </summary>
	private void ChangeServer()
	{
		if(this.playerThatServesInCurrentPoint == null)
		{
			this.playerThatServesInCurrentPoint = this.player1;
		}
		else if(this.servesLeftTillChangeServer <= 0) 
		{
			this.playerThatServesInCurrentPoint = this.OtherPlayer(this.playerThatServesInCurrentPoint); 
		}
	}

	private void StartServe()
	{
		this.serveFaults = 0;
		// serveSide starts at -1 in Awake, so the first point serves from side 1 and each later
		// point alternates.
		this.serveSide *= -1;
		if(this.playerThatServesInCurrentPoint == null)
			this.playerThatServesInCurrentPoint = this.player1;
		this.StartServeWithPlayer(this.playerThatServesInCurrentPoint);
	}

	private void StartServeWithPlayer(Player player)
	{
		this.StartServeWithPlayer(player, 1f);
	}

	private void StartServeWithPlayer(Player player, float waitForSeconds)
	{
		// Play stays suspended until the coroutine places the ball, so hits and bounces during the
		// delay are ignored.
		this.ballInGame = false;
		this.activePlayer = player;
		this.netHit = false;
		this.playerThatServesInCurrentPoint = player;
		StartCoroutine(DoStartServeWithPlayer(player, waitForSeconds));
	}

	void ShowTutorialForServe()
	{
		this.hand.MoveToIndicateServe(this.serveSide);
	}

	IEnumerator DoStartServeWithPlayer(Player player, float waitForSeconds)
	{
		// Waits one frame, then the delay. WaitForSeconds uses scaled time, so a pause also stalls
		// it.
		yield return null;
		yield return new WaitForSeconds(waitForSeconds);

		this.ballInGame = true;
		this.ballHitOpponentSide=false;
		this.isServe=true;
		this.numShotsInPoint = 0;
		this.numBallContactsWithTableInShot = 0;
		this.ball.script.MakeKinematic(true);
		// Puts the ball 2 units up over the server's baseline, offset to the serve side. With a
		// length of 23.77, z is ±11.885; with serveSide 1, x is 8.23 × 0.05 ≈ 0.41, and
		// isPositionInServeRegion then wants a landing at x ≤ 0, across the diagonal.
		this.ball.transform.position = new Vector3(ServeSide * this.table.width * 0.05f, 2f, this.table.length * 0.5f * player.sideSign);

		if(this.player1 == player){
			this.ShowTutorialForServe();
		}

		player.script.StartServe();
		this.OtherPlayer(player).script.OnWillReceiveServe();
	}

	void Update(){
		if(this.canShowTutorial){
			this.inactivity += Time.deltaTime;
			if(this.inactivity > this.inactivityBeforeTutorial){
				inactivity = 0;
			}
		}
	}

	void AwardPointToPlayer(Player player)
	{
		float pointSoundVolume = 1f;
		if(player == player1)
		{
			this.score.player1Score++;
		}
		else
		{
			this.score.player2Score++;
			pointSoundVolume = 0.5f;
		}
		Debug.Log("Score " + this.score.player1Score + " , " + this.score.player2Score);
		// Both the game check and the reset use the point score before it is cleared. A game
		// starts with the scores at 0, and ChangeServer runs before the next StartServe.
		var isGameWon = this.score.isGameWon;
		this.score.AwardGameScoreFromCurrentScore();
		if(isGameWon){
			this.ChangeServer();
			this.score.ResetGameScore();
		}
		Debug.Log("Game score " + this.score.player1GameScore + "," + this.score.player2GameScore);
		
		// The point scores shown here are already reset to 0 when a game has just ended.
		this.ui.SetScore(this.score.player1Score, this.score.player2Score, this.score.player1GameScore, this.score.player2GameScore);

		this.ballInGame = false;
		// Score.isMatchWon makes this best of three games. Each branch waits for its message
		// before going on.
		if(this.score.isMatchWon){
			var label = this.score.player1GameScore > this.score.player2GameScore ? this.ui.youWinLabel : this.ui.youLoseLabel;
			this.ui.showMessage(label, new MatchUI.OnCompleteDelegate(() => {
				this.OnGameWon();
			}));
		}else if(isGameWon){
			this.ui.showMessage("Game", new MatchUI.OnCompleteDelegate(() => {
				this.StartServe(); 
			}
			));
		}else{
			this.ui.showScoreAnim(this.score.player1Score, this.score.player2Score, new MatchUI.OnCompleteDelegate(() => {
				this.StartServe(); 
			}));
		}

		PlaySound(this.pointWon,pointSoundVolume);
	}

	void FixedUpdate()
	{
		if(!this.ballInGame)
			return;
		// A ball that falls below the table is treated as out.
		if(this.ball.transform.position.y <= -10f)
			this.OnBallOut();
	}

	private void OnBallOut()
	{
		bool isFirstBallBounce = this.numShotsInPoint <= 1;
		var z = this.ball.transform.position.z;
		// activePlayer is the player due to hit next, as in OnBallHitTable.
		bool ballInPlayerSide = z == 0f || Mathf.Sign(z) == this.activePlayer.sideSign ;

		this.ballInGame = false;
		// The ball ended on the hitter's half, so the player due to hit next gets the point.
		if(!ballInPlayerSide)
		{
			this.AwardPointToPlayer(this.activePlayer);
		}
		else if(this.ballHitOpponentSide)
		{
			// A ball that bounced validly and then left play gives the point to the hitter.
			this.AwardPointToPlayer(this.playerThatLastTouchedBall);
		}
		else if(isFirstBallBounce && ServeFaults == 0){
			this.ui.showMessage("Fault", new MatchUI.OnCompleteDelegate(() => {	
				this.RestartServe(true); 
			}));
		}
		else if(isFirstBallBounce && ServeFaults >= 1){
			this.ui.showMessage("Fault", new MatchUI.OnCompleteDelegate(() => {	
				this.AwardPointToPlayer(this.activePlayer); 
			}));
		}
		else 
		{
			this.ui.showMessage("Out", new MatchUI.OnCompleteDelegate(() => { 
				this.AwardPointToPlayer(this.activePlayer); 
			}));
		}
	}

	private void OnNet()
	{
		// Halts play so no further contacts count while "nets" is shown; the serve is then
		// replayed without adding a fault.
		this.ballInGame = false;
		this.ui.showMessage("nets", new MatchUI.OnCompleteDelegate(delegate {
			this.RestartServe(false); 
		}));
	}


	private void OnHitBallBeforeFallToTable()
	{
		Debug.Log("OnHitBallBeforeFallToTable");
		this.AwardPointToPlayer(this.playerThatLastTouchedBall);
	}

	private void OnBallDoubleHit()
	{
		this.AwardPointToPlayer(this.playerThatLastTouchedBall);
		Debug.Log("OnBallDoubleHit");
	}

	private void  LoadNextLevel(){
		if(InitParameters.gameMode == GameMode.GameModeTournament){
			Application.LoadLevel("TournamentScene");
		}else{
		 	Application.LoadLevel("MenuScene");
		}
	}

	private void OnGameWonComplete()
	{
		// Only a winning human is asked for a rating; otherwise, and after the rating layer closes
		// through onRateComplete, the next scene loads.
		if(this.shouldShowRateWheneverPossible() && this.isPlayerWinner){
			this.ui.showRateLayer();
		}else{
			this.LoadNextLevel();
		}
	}


	 private void PlaySound (AudioClip sound, float volume) {
 		if (sound == null || mySource == null)
 			return;
 		mySource.PlayOneShot(sound, volume);
 	}
 

	private void OnGameWon()
	{
		Debug.Log("OnGameWon");
		this.ballInGame = false;
		this.gameComplete = true;
		if(MatchController.InitParameters.gameMode == GameMode.GameModeTournament){
			TournamentController.instance.ReportHumanScore(this.score.player1GameScore, this.score.player2GameScore);
		}else if(MatchController.InitParameters.gameMode == GameMode.GameModeLeague){
			LeagueController.instance.ReportGameScore(this.score.player1GameScore, this.score.player2GameScore);
		}

		// Player1 is the human paddle, so the human wins with more games.
		this.isPlayerWinner = this.score.player1GameScore > this.score.player2GameScore;
		var league = LeagueController.instance;
		var playerSettings = PlayerSettings.instance;
	
		if(MatchController.InitParameters.gameMode == GameMode.GameModeLeague){
			// The counter goes up and is saved before the rewards below are chosen, so a value of
			// 1 means this was the first game of that mode.
			playerSettings.Model.leagueGamesPlayed++;
		}else{
			playerSettings.Model.arcadeGamesPlayed++;
		}

		playerSettings.Save();

		int totalPlayedGames = playerSettings.Model.leagueGamesPlayed + playerSettings.Model.arcadeGamesPlayed;

		bool isLeagueGame = MatchController.InitParameters.gameMode == GameMode.GameModeLeague;
		bool isLeagueCompleted = isLeagueGame && league.isLeagueOver();

		int scoreGain = 0;
		int coinGain = 0;
		int firstWinCoinGain = 1;

		string msg = string.Empty;

		if(isLeagueCompleted){
			int playerRank = league.RankForMember(league.HumanPlayer());
			// A 0-based rank from the top of the league. With 8 members: rank 0 gives (int)(6 × 8
			// / 8 + 2) = 8, so 800; rank 7 gives (int)2.75 = 2, so 200.
			scoreGain = (int)(6 * (float)(league.MemberCount() - playerRank) / league.MemberCount() + 2) * 100;
			msg = "Tournament Completed! Ranking: " + (playerRank + 1) + " Place";
			Analytics.instance.ReportLeagueFinish(playerRank, league);
			coinGain = 1;
		}else if(isPlayerWinner){
			// For example, a difficulty value of 2 gives 100 points, doubled to 200 in a league
			// game.
			scoreGain = (int)(MatchController.InitParameters.difficulty) * 25 + 50;
			if(MatchController.InitParameters.gameMode == GameMode.GameModeLeague){
				scoreGain *= 2;
			}
			msg = "You Won!";
			coinGain = 1;
			if(MatchController.InitParameters.gameMode == GameMode.GameModeLeague && playerSettings.Model.leagueGamesPlayed == 1){
				coinGain = firstWinCoinGain + 1;
			}
		}else if(MatchController.InitParameters.gameMode == GameMode.GameModeLeague && playerSettings.Model.leagueGamesPlayed == 1){
			scoreGain = 100;
			msg = "First League Game Complete!";
			coinGain = 2;
		}else if(MatchController.InitParameters.gameMode == GameMode.GameModeArcade && 
			playerSettings.Model.arcadeGamesPlayed == 1)
		{
			scoreGain = 50;
			msg = "First Arcade Game Complete!";
			coinGain = 1;
		}

		if(scoreGain > 0){
			// Progress and rank are read before the score is added, so the dialog can animate from
			// the old progress to dest.
			var progress = playerSettings.RankProgress();
			var rank = playerSettings.Rank();

			var dest = 1f;
			playerSettings.Model.score += scoreGain;
			playerSettings.Model.coins += coinGain;
			playerSettings.Save();

			if(playerSettings.isMaxRankReached()){
				// The bar fills completely when a new rank is reached or the top rank is held.
				progress = dest = 1f;
			}else if(rank < playerSettings.Rank()){
				Analytics.instance.PlayerReachedNewRank();
				dest = 1f;
			}else{
				dest = playerSettings.RankProgress();
			}

			this.ui.ShowSuccessDialog(msg, scoreGain, coinGain, progress, dest, new MatchUI.OnCompleteDelegate(()=>{
				this.OnGameWonComplete();
			}));
		}else{
			this.OnGameWonComplete();
		}
	}

	public class BallHolder
	{
		public GameObject gameObject;
		public Transform transform;
		public BallController script;

		public static BallHolder Create()
		{
			var ball= new BallHolder();
			ball.InitWithGameObject(GameObject.Find("Ball"));
			return ball;
		}

		public void InitWithGameObject(GameObject obj)
		{	
			this.gameObject = obj;
			this.transform = gameObject.transform;
			this.script = gameObject.GetComponent<BallController>();
		}
	}

	public class TableHolder
	{
		public float length;
		public float width;
		public float height;
		public float netHeight;
		public float topY;
		public float serveRegionLength;

		public static TableHolder Create()
		{
			var table = new TableHolder();
			table.Init();
			return table;
		}

		/// <summary>
		/// Table coordinates are centred on the net at the origin, with x across the width and z
		/// along the length; the y value is ignored.
		/// </summary>
		public bool isPositionInGame(Vector3 position)
		{
			float halfWidth = this.width / 2f;
			float halfLength = this.length / 2f;

			return position.x <= halfWidth &&
				position.x >= -halfWidth && 
				position.z <= halfLength && 
				position.z >= -halfLength;
		}

		public bool isPositionInServeRegion(Vector3 position, int side)
		{
			if(!this.isPositionInGame(position))
				return false;

			if(Mathf.Abs(position.z) > this.serveRegionLength)
				return false;

			// A negative side needs a landing at x ≥ 0 and a positive side at x ≤ 0. Either one
			// accepts x == 0.
			bool isCorrectSide = (side < 0 && position.x >= 0f) || (side > 0 && position.x <= 0f);

			return isCorrectSide;
		}

		public void Init()
		{
			// serveRegionLength is measured from the net in both directions, and the table is
			// 23.77 by 8.23.
			this.serveRegionLength = 6.4f;
			this.length = 23.77f;
			this.width = 8.23f;
			this.height = 0f;
			this.topY = 0f;
			this.netHeight = 1.07f;
		}
	}

	public class Score{
		public int player1Score = 0;
		public int player2Score = 0;
		public int player1GameScore = 0;
		public int player2GameScore = 0;

		public void AwardGameScoreFromCurrentScore(){
			// Runs only once a game is decided; the player with more points takes the game.
			if(!this.isGameWon) return;
			if(this.player1Score > this.player2Score)
				this.player1GameScore++;
			else
				this.player2GameScore++;
		}

		public bool isGameWon {
			get {
				// Points follow tennis counting. A player wins at 4 or more when the other has
				// fewer than 3, as in 4-2, or by two clear points once both have at least 3, so
				// 5-3 wins and 4-3 does not.
				return Mathf.Abs(this.player1Score - this.player2Score) >= 2 
					&& this.player1Score >= 3 
					&& this.player2Score >= 3
					|| this.player1Score >= 4 && this.player2Score < 3
					|| this.player2Score >= 4 && this.player1Score < 3;
			}
		}

		public void ResetGameScore(){
			// Clears only the points in the current game; game counts carry on for the match.
			this.player1Score = this.player2Score = 0;
		}

		public bool isMatchWon {
			get {
				return this.player1GameScore >= 2 || this.player2GameScore >= 2;
			}
		}
	}

}
