/*
 * Draws a track's highscore list inside a GUI scroll view and drives the horizontal page strip
 * used by the track and car selection screens, where each page is 1024 units wide. Each frame
 * Update reads touch, mouse, keyboard and joystick input, moves horScrollPos while a drag is under
 * way and then eases it onto a whole page. ShowHighscore reads horScrollPos to hit-test its list
 * and sets isScrollingHighscore when a press starts inside it, which lets a vertical drag set
 * verticalScroll in Update. ResetScroller clears this shared state and may pick a page through
 * overrideGoToPage; Update eases toward that page and sets it back to -1 on arrival.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class MainMenu : MonoBehaviour 
{
	/// <summary>
	/// Draws one list and returns the updated scroll position, which the caller must store and pass
	/// back on the next GUI pass. Rows are 60 units high, and rows outside a window around the
	/// scroll position are skipped.
	/// </summary>
	Vector2 ShowHighscore( Rect position, TrackData trackData, HighscoreOptions thisHighscore, List<Unlocks.ScoreEntry> scores, Vector2 highscoreScrollPos )
	{
		int itemHeight = 60;
		
		// Leaves one spare row of room below the last entry, e.g. 5 scores give a 360 unit tall
		// content rect.
		float containerHeight = itemHeight * ( scores.Count + 1 );
		Rect highscoreRect = new Rect( 0, 0, 260, containerHeight );
		
		Rect scrollRect = position;
		
		//extra scrolling? This is needed coz iphone scrolls to fast by default.
		if( thisHighscore == scrollingHighscore || MainMenuKeyNavigation.HasJoyStick() )
			highscoreScrollPos.y += GUITouchScroll.SP.currentDiff;
		
		highscoreScrollPos = GUI.BeginScrollView( scrollRect, highscoreScrollPos, highscoreRect, false, false );
		
		// i starts at -1 and is raised before row j is drawn, so the row index equals j. After the
		// loop i is Count-1, so -1 there means the list was empty.
		int i = -1;
		for( int j=0; j < scores.Count; j++ )
		{
			// The offset is taken before i is raised, so it is the top of the row above, e.g. j=3
			// gives 120 while the row is drawn at 180. Culling therefore keeps one more row at
			// each edge.
			float positionOffset = i * itemHeight;
			
			i++;
			// Skipped rows still advance i, so ranks and positions stay aligned with j.
			if( positionOffset < highscoreScrollPos.y - itemHeight * 2 ) continue;
			if( positionOffset > highscoreScrollPos.y + 600 ) continue;
			
			int fixContainer = 5;
			
			Unlocks.ScoreEntry thisScore = scores[j];
			string playerName = thisScore.name;
			// The player's own entry shows the locally saved name and falls back to the name from
			// the score list.
			if( thisScore.isMine )
				playerName = MINEVELPrefs.GetString( "playerName", thisScore.name );
			
			Color drawColor = Color.white;
			
			int rank = thisScore.rank;
			// Entries without a server rank fall back to their list position, e.g. the third entry
			// (i = 2) shows "3".
			if( rank <= 0 )
				rank = i + 1;
			
			StyledText( 4, (i*itemHeight)+22, rank.ToString(), skin.FindStyle("HighscoreText"), 0, new Color( 1, 1, 1, 0.8f ), new Color( 0, 0, 0, 0.8f ) );
			
			// The friend tint is set after the own-entry tint, so an entry that is both gets the
			// friend colour outside the Friends view.
			if( thisScore.isMine )
				drawColor = new Color( 1f, 0.95f, 0.4f );
			if( thisScore.isFriend && thisHighscore != HighscoreOptions.Friends )
				drawColor = new Color( 1f, 1f, 0.8f );
				
			// Longer rank numbers push the name right and shorten its limit: ranks 1-9 start at
			// x=23 and keep up to 13 characters, ranks 10-99 start at 37 with 12, and higher ranks
			// start at 47 with 8. A 15-character name at rank 5 becomes its first 12 characters
			// plus "..".
			if( i+1 < 10 )
			{
				if( playerName.Length > 13 )
					playerName = playerName.Substring( 0, 12 ) + "..";
					
				StyledText( 42+fixContainer-24, (i*itemHeight)+22, playerName, skin.FindStyle("HighscoreText"), 0, drawColor, Color.black );
			}
			else if( i+1 < 100 && i+1 >= 10 )
			{
				if( playerName.Length > 12 )
					playerName = playerName.Substring( 0, 11 ) + "..";
					
				StyledText( 42+fixContainer-10, (i*itemHeight)+22, playerName, skin.FindStyle("HighscoreText"), 0, drawColor, Color.black );
			}
			else
			{
				if( playerName.Length > 8 )
					playerName = playerName.Substring( 0, 7 ) + "..";
					
				StyledText( 42+fixContainer, (i*itemHeight)+22, playerName, skin.FindStyle("HighscoreText"), 0, drawColor, Color.black );
			}
			
			
			string timeString = GameGUI.FormatedTimeString( thisScore.time );
			
			
			StyledText( 186, (i*itemHeight)+22, timeString, skin.FindStyle("HighscoreText"), 0, drawColor, Color.black );
			
			GUI.DrawTexture( new Rect( 0, (i*itemHeight)+itemHeight-2, trackSelect_line.width + 100, trackSelect_line.height ), trackSelect_line, ScaleMode.StretchToFill );
			GUI.color = Color.white;
			
			
			// Because of the && order, the invisible full-row button exists only in the Friends
			// view with challenges on and no popup. Tapping a row sends a challenge on this track
			// to that player.
			if( isChallengesEnabled && thisHighscore == HighscoreOptions.Friends && popupState == PopupState.none
				&& GUI.Button ( new Rect( 0, (i*itemHeight)-2, trackSelect_line.width+100, itemHeight ), string.Empty, nullStyle ) )
			{
				MINEVELSocialPlugins.SendGCChallenge( trackData, thisScore.playerID );
			}

		}

		if( i == -1 )
		{
			StyledText( 145, 50, "NO TIMES YET", skin.FindStyle("HighscoreText"), 2 );
			
		}
		
		GUI.EndScrollView();
		
		// challengeTrack0Format of -1 means no pending challenge; any other value shows the
		// challenge time under the list, on the page the list is on (pages are 1024 wide).
		if( MINEVELSocialPlugins.challengeTrack0Format != -1 )
		{
			GUI.color = new Color( 1f, 0.95f, 0.4f );
			// Places the text on the list's own page: x=2100 truncates to page 2, giving
			// 2048+215=2263.
			SmallText( 215 + (int)( position.x / 1024 ) * 1024, 190, "Challenge time: " + GameGUI.FormatedTimeString( MINEVELSocialPlugins.challengeTime ) );
			GUI.color = Color.white;
		}
		
		//we got highscores... are we trying to scroll it?
		if( Input.GetMouseButton( 0 ) && !isScrollingHighscore )
		{
			// The list rect lives on the page strip, so subtracting horScrollPos.x turns it into
			// the screen position it has right now.
			Rect highscorScrollArea = new Rect( scrollRect.x - horScrollPos.x, scrollRect.y, scrollRect.width, scrollRect.height );
			// Converts mouse pixels to the GUI reference resolution, so the hit test matches the
			// scaled layout.
			Vector3 mousePos = new Vector3( Input.mousePosition.x * ( (float)guiScaleWidth / Screen.width ), Input.mousePosition.y * ( (float)guiScaleHeight / Screen.height ), 0 );
			if( IsInputInsideRect( mousePos, highscorScrollArea ) )
			{
				// A press that starts here makes this list the one that receives the extra touch
				// delta on later frames. A drag that only moves in from outside starts scrolling
				// only if startedScrollignHighscore is already set.
				if( Input.GetMouseButtonDown( 0 ) )
				{
					startedScrollignHighscore = true;
					scrollingHighscore = thisHighscore;
				}
				
				if( startedScrollignHighscore )
					isScrollingHighscore = true;
			}
		}

		return highscoreScrollPos;
	}
	
	/// <summary>
	/// Input.mousePosition has its origin at the bottom left and GUI rects at the top left, so y is
	/// flipped against guiScaleHeight. The strict comparisons leave the edges outside.
	/// </summary>
	bool IsInputInsideRect( Vector2 input, Rect rec )
	{
		return input.x > rec.xMin && input.x < rec.xMax && guiScaleHeight - input.y > rec.yMin && guiScaleHeight - input.y < rec.yMax;
	}

	/// <summary>
	/// All three list positions go back to the top even when the same view is chosen again. The
	/// click sound plays only on a real change.
	/// </summary>
	void SelectScoreView( HighscoreOptions newSel )
	{
		//hijack, nullify all scroll positions
		highscoreScrollPos1 = Vector2.zero;
		highscoreScrollPos2 = Vector2.zero;
		highscoreScrollPos3 = Vector2.zero;
		
		if( scoreOption == newSel )
			return;
		
		scoreOption = newSel;
		
		ClickSound();
	}
	
	/// <summary>
	/// Draws the text three times: at +2,+2 in 30% black, at +1,+1 in 70% black, then at the given
	/// rect in the caller's GUI.color, which stays in place afterwards.
	/// </summary>
	void ShadowLabel( Rect normalRect, string text, GUIStyle style )
	{
		Color oldcol = GUI.color;
		
		normalRect = new Rect( normalRect.x + 2, normalRect.y + 2, normalRect.width, normalRect.height );
		GUI.color = new Color( 0, 0, 0, 0.3f );
		GUI.Label( normalRect, text, style );
		
		normalRect = new Rect( normalRect.x - 1, normalRect.y - 1, normalRect.width, normalRect.height );
		GUI.color = new Color( 0, 0, 0, 0.7f );
		GUI.Label( normalRect, text, style );
		
		normalRect = new Rect( normalRect.x - 1, normalRect.y - 1, normalRect.width, normalRect.height );
		GUI.color = oldcol;
		GUI.Label( normalRect, text, style );
	}
	
	/// <summary>
	/// Coroutine: after a 0.2 second wait it saves the track's legacy ID, which ResetScroller reads
	/// back, logs the load event with the car stats, then starts StartGame with the chosen track
	/// and direction.
	/// </summary>
	IEnumerator SelectTrack( TrackData track, bool reverse )
	{
		yield return new WaitForSeconds( 0.2f );
		
		MINEVELPrefs.SetInt( "LastSelectedTrack", track.legacyHighscoreID );
		
		
		Dictionary<string, string> data = new Dictionary<string, string>();
		data["track"] = track.title;
		data["TimeInMainMenu"] = Time.timeSinceLevelLoad.ToString();
		data["car"] = MainMenuCarSpawner.selectedCarStat.title;
		data["car_nitro"] = MainMenuCarSpawner.selectedCarStat.minNitro.ToString();
		data["car_speed"] = MainMenuCarSpawner.selectedCarStat.minTopspeed.ToString();
		data["car_acceleration"] = MainMenuCarSpawner.selectedCarStat.minAccel.ToString();
		data["car_handling"] = MainMenuCarSpawner.selectedCarStat.minHandling.ToString();
		
		MINEVELAnalyticsLayer.TrackEvent( "game.loadlevel", data );
		
		if( Tutorial.state == TutorialState.TrackWindow )
			Tutorial.NextTut();
		
		GameSettings.reverseMode = reverse;
		
		selectedTrack = track;
		
		StartCoroutine( StartGame() );
	}

	/// <summary>
	/// Clears all scroll state and picks a page to jump to. For tracks the order is a pending
	/// challenge track first; otherwise, after a best time with gold, the view flags are cleared
	/// and the saved track kept; otherwise the track after the saved one if viewNextTrack is set.
	/// For example saved ID 4, viewNextTrack set and 10 tracks gives page 5.
	/// </summary>
	void ResetScroller()
	{
		isScrollingHighscore = false;
		
		highscoreScrollPos1 = Vector2.zero;
		highscoreScrollPos2 = Vector2.zero;
		highscoreScrollPos3 = Vector2.zero;
		
		
		horScrollPos = Vector2.zero;
		lastTouchPos = Vector3.zero;
		beganTouchPos = Vector3.zero;
		
		lastPageVisit = -1;
		overrideGoToPage = -1;
		
		int lastSelect = -1;
		if( menuState == MainMenuState.selectTrack )
		{
			maxItems = Unlocks.GetTotalLevels();
			
			
			//Get Most recent select
			int globalIndex = lastSelect = MINEVELPrefs.GetInt( "LastSelectedTrack", -1 );
			// A saved legacy ID is mapped to the track's ID. When nothing is saved, lastSelect
			// keeps the -1 default and no page jump is set.
			if( globalIndex >= 0 )
				lastSelect = Unlocks.GetTrackDataByLegacyID( globalIndex ).ID;
			
			
			//GC challenge
			if( MINEVELSocialPlugins.challengeTrack0Format > -1 )
				lastSelect = MINEVELSocialPlugins.challengeTrack0Format;
				
			//Next track: has best time, gold and viewNextTrack => show new page
			else if( NGUIhooks.hadBestTimeAndGold )
			{
				viewNextTrack = false;
				showTrack = false;
			}
			else if( viewNextTrack && lastSelect < maxItems-1 )
			{
				lastSelect ++;
			}
			else viewNextTrack = false;
		}
		else
		{
			maxItems = Unlocks.GetTotalCars();
			
			lastSelect = MINEVELPrefs.GetInt( "LastSelectedCar", -1 );
		}
		
		if( lastSelect != -1 )
			overrideGoToPage = lastSelect;
	}

	/// <summary>
	/// True for newScreenDelayFeedbackTime seconds after the strip last moved, since Update stamps
	/// lastScrollTime whenever the integer offset changes.
	/// </summary>
	bool HasJustScrolled()
	{
		return lastScrollTime > (Time.time - newScreenDelayFeedbackTime);
	}
	
	void Update()
	{
		// Rises 3 per second and wraps from 1 to -1, so one cycle lasts about two thirds of a
		// second. It keeps running while a popup is open.
		fading = fading + Time.deltaTime * 3;
		if( fading >= 1 ) fading = -1;
		
		// An open popup stops everything below, including releasing the highscore drag on mouse
		// up.
		if( popupState != PopupState.none )
			return;
			
		//close the scrolling
		if( Input.GetMouseButtonUp(0) )
			isScrollingHighscore = false;
			
		if( bgDotted == null )
			return;
		
		if( menuState != MainMenuState.selectTrack )
		{
			bgDotted.gameObject.SetActive(true);
			bgImagePlane2.renderer.material.color = new Color( 0, 0, 0, 1 );
		}
		else
		{
			bgDotted.gameObject.SetActive(false);
			ChangeBackground();
		}
		
		if( bgFadeOut && menuState == MainMenuState.selectTrack )
		{
			// Fades the old background at 0.5 alpha per second, about two seconds from full. At
			// zero it takes over the new texture and resets its colour.
			Material t = bgImagePlane.renderer.material;
			t.color = new Color( t.color.r, t.color.g, t.color.b, t.color.a - 0.5f * Time.deltaTime );
			if( bgImagePlane.renderer.material.color.a <= 0 )
			{
				bgImagePlane.renderer.material.mainTexture = bgImagePlane2.renderer.material.mainTexture; 
				bgImagePlane.renderer.material.color = new Color( 0, 0, 0, 1 );
				bgFadeOut = false;
			}
		}
		
		if( lastX != (int)horScrollPos.x )
			lastScrollTime = Time.time;
		lastX = (int)horScrollPos.x;
		
		// Nearest page to the current offset, e.g. 1500/1024 rounds to 1. isFirstLoop is true when
		// no jump is pending or the jump target is already the nearest page.
		int lastPage = (int)Mathf.Round( horScrollPos.x / 1024f );
		bool isFirstLoop = overrideGoToPage == -1 || overrideGoToPage == lastPage;
		
		
		
		// Eases any leftover vertical scroll toward zero and snaps it to zero once it is tiny.
		verticalScroll = Mathf.Lerp( verticalScroll, 0, Time.deltaTime * 3 );
		if( Mathf.Abs( verticalScroll ) < 0.01f )
			verticalScroll = 0;
		
		bool lockedByTutorial = false;
		if( menuState == MainMenuState.selectCar )
		{
			
			// -1 marks the tilt as unset, so it starts from the camera pivot's current angle.
			if( desiredRotX == -1 )
				desiredRotX = camCalculate_RotateRoot.eulerAngles.x;
				
			if( MainMenuKeyNavigation.HasJoyStick() )
			{
				if( OuyaInput.SP.rightAxis != Vector2.zero
					|| Input.GetAxis( "JoyStickRightVertical" ) != 0
					|| Input.GetAxis( "JoyStickRightHorizontal" ) != 0 )
				{
					carRotateTarget = MainMenuCarSpawner.SP.GetCarInstantiatedTrans( lastPage );
				}
				else
				{
					carRotateTarget = null;
				}
			}
			
			
			Transform theCam = Camera.main.transform;
			
			if( carRotateTarget != null )
			{
				float dist = Vector3.Distance( beganTouchPos, Input.mousePosition );
				if( dist > 30 || MainMenuKeyNavigation.HasJoyStick() )
				{
					Vector3 diff = Input.mousePosition - lastTouchPos;
					
					if( OuyaInput.SP.rightAxis != Vector2.zero )
						diff += new Vector3( OuyaInput.SP.rightAxis.x * 1250 * Time.deltaTime, -OuyaInput.SP.rightAxis.y * 50 * Time.deltaTime, 0 );
					else
						diff += new Vector3( Input.GetAxisRaw( "JoyStickRightHorizontal" ) * 1250 * Time.deltaTime, Input.GetAxisRaw( "JoyStickRightVertical" ) * 500 * Time.deltaTime, 0 );
					
					carRotateTarget.GetComponent<Rotator>().AddForce( diff.x );
					
					
					// With dpi unknown it falls back to 96, giving 73.424-23.424=50 as the tilt
					// multiplier. The tilt is then kept between 10 and 60 degrees.
					float resDpi = (Screen.dpi>0) ? Screen.dpi : 96;
					float rotMult = 73.424f + resDpi * -0.244f;
					desiredRotX -= diff.y * Time.deltaTime * rotMult;
					desiredRotX = Mathf.Clamp( desiredRotX, 10, 60 );
				}
				
				lastTouchPos = Input.mousePosition;
			}
			else
			{
				// With no car held, the tilt eases back to 26.3 degrees.
				desiredRotX = Mathf.Lerp( desiredRotX, 26.3f, Time.deltaTime );
			}
			
			camCalculate_RotateRoot.eulerAngles = new Vector3( Mathf.Lerp( camCalculate_RotateRoot.eulerAngles.x, desiredRotX, Time.deltaTime * 10 ), 0, 0 );
			
			
			//account for the viewport being two axis belijk
			theCam.rotation = camCalculate_Target.rotation;
			// Copies only height and depth from the target and keeps x, which Update sets for the
			// car camera from the page position.
			theCam.position = new Vector3( theCam.position.x, camCalculate_Target.position.y, camCalculate_Target.position.z );
		}
		
		bool showFinalScreen = tempLockTrackSelect && menuState == MainMenuState.selectTrack;
		bool clickedOnArrow = overrideGoToPage != -1;
		if( Tutorial.DoingTutorial() && Tutorial.state <= TutorialState.Race )
			lockedByTutorial = true;
		
		if( !lockedByTutorial )
		{
		if( menuState == MainMenuState.selectTrack || menuState == MainMenuState.selectCar )
		{
			// Starts a drag only when nothing overrides the page: no final screen, no pending jump
			// and not on a jump frame.
			if( !showFinalScreen && !clickedOnArrow && isFirstLoop
				&& Input.GetMouseButtonDown( 0 ) )
			{
				overrideGoToPage = -1;
				lastPageVisit = (int)Mathf.Round( horScrollPos.x / 1024f );
				
				lastTouchPos = beganTouchPos = Input.mousePosition;
			}
		
			if( !showFinalScreen && !clickedOnArrow && isFirstLoop
				&& Input.GetMouseButton( 0 ) )
			{
				float dist = Vector3.Distance( beganTouchPos, Input.mousePosition );
				//minimal touch range until we know the player doesnt want to select a track
				if( dist > 30 )
				{
					// diff is this frame's movement and fulldiff the movement since the press. The
					// axis is chosen from fulldiff so a drag does not switch axes halfway.
					Vector3 diff = lastTouchPos - Input.mousePosition;
					Vector3 fulldiff = beganTouchPos - Input.mousePosition;
					
					//use horizontal interaction
					if( Mathf.Abs( fulldiff.x ) > Mathf.Abs( fulldiff.y ) )
					{
						horScrollPos += new Vector2( diff.x, 0 );
						// Keeps the strip between the first and last page, e.g. 5 items allow 0 to
						// 4096.
						horScrollPos = new Vector2( Mathf.Clamp( horScrollPos.x, 0, ( maxItems-1 ) * 1024 ), horScrollPos.y );
						
						//disable extra scrolling
						verticalScroll = 0;
					}
					//vertical scrolling
					else if( isScrollingHighscore )
					{
						verticalScroll = diff.y * 0.5f;
					}
					
					lastTouchPos = Input.mousePosition; 
				}
			}
			else
			{
				// Not dragging: picks a target page and eases the offset toward it.
				int currentOffset = (int)horScrollPos.x;
				int currentPage = lastPage * 1024;
				int goToPage = lastPage;
				
				//keyboard and keypress controle inputs!
				if( !showFinalScreen )
				{
					if( OuyaInput.SP == null )
					{
						if( MainMenuKeyNavigation.HasJoyStick() )
						{
							if( MainMenuKeyNavigation.SP.pressedRightBack || MainMenuKeyNavigation.SP.pressedLeftBack )
							{
								if( !wasUsingMovementStick )
								{
									wasUsingMovementStick = true;
									// wasUsingMovementStick makes the bumpers edge-triggered, so a
									// held bumper moves only one page.
									overrideGoToPage = lastPage + ( MainMenuKeyNavigation.SP.pressedRightBack ? 1 : 0 ) + ( MainMenuKeyNavigation.SP.pressedLeftBack ? -1 : 0 );
									overrideGoToPage = Mathf.Clamp( overrideGoToPage, 0, maxItems-1 );
								}
							}
							else
							{
								wasUsingMovementStick = false;
							}
						}
						else if( Input.GetButtonDown( "Horizontal" ) )
						{
							overrideGoToPage = lastPage + (Input.GetAxis( "Horizontal" ) > 0 ? 1 : -1);
							overrideGoToPage = Mathf.Clamp( overrideGoToPage, 0, maxItems-1 );
						}
						else if( OuyaInput.SP != null && OuyaInput.SP.horizontalPressed )
						{
							overrideGoToPage = lastPage + (int)OuyaInput.SP.horizontal;
							overrideGoToPage = Mathf.Clamp( overrideGoToPage, 0, maxItems-1 );
						}
					}
					
				}
				
				// If the nearest page is still the one the drag began on, a release more than 50
				// units past its origin moves to the neighbour page. For example page 2 (2048) at
				// offset 2110 goes to page 3.
				if( lastPage == lastPageVisit )
				{
					if( currentOffset - currentPage > 50 )
					{
						goToPage = Mathf.Clamp( lastPage + 1, 0, maxItems-1 );
					}
					else if( currentOffset - currentPage < -50 )
					{
						goToPage = Mathf.Clamp( lastPage - 1, 0, maxItems-1 );
					}
				}
				
				int viewTo = goToPage;
				if( overrideGoToPage != -1 )
					viewTo = overrideGoToPage;
				int goToOffset = viewTo * 1024;
				
				// Moves the offset 10×deltaTime of the remaining distance; with OuyaInput present
				// it jumps straight to the target.
				int newOffset = (int)Mathf.Lerp( currentOffset, goToOffset, Time.deltaTime * 10 );
				if( OuyaInput.SP != null )
					newOffset = goToOffset;
				
				// The int cast can stall the ease short of the target, so it is nudged one unit
				// toward it.
				if( currentOffset == newOffset && newOffset != goToOffset )
					newOffset += ( goToOffset > currentOffset ? 1 : -1 );
				
				// Within 5 units the page counts as reached and any pending jump is cleared.
				if( Mathf.Abs( newOffset - goToOffset ) < 5 )
				{
					if( lastPageVisit != lastPage )
						lastPageVisit = lastPage;
						
					overrideGoToPage = -1;
				}
				
				//last loop used other page than this one, must have been a snap back
				if( this.lastPage != goToPage )
				{
					//not-overridden, and last loop was => new page
                    if (overrideGoToPage == -1 || overrideGoToPage == goToPage)
                    {
						// On arrival at a new page a woosh plays and the three highscore lists go
						// back to the top.
						audio.PlayOneShot( wooshSound );
						
						//hijack, nullify all scroll positions
						highscoreScrollPos1 = Vector2.zero;
						highscoreScrollPos2 = Vector2.zero;
						highscoreScrollPos3 = Vector2.zero;
					}
				}
				
				horScrollPos = new Vector2( newOffset, 0 );
				
				// The field this.lastPage keeps the target page between frames, apart from the
				// local lastPage worked out from the offset.
				this.lastPage = goToPage;
			}
			
			//skin 3d car
			if( menuState == MainMenuState.selectCar )
			{
				
				// The car camera follows the strip, with one page per carSpacing world units.
				float horVal = ( horScrollPos.x / 1024f ) * MainMenuCarSpawner.SP.carSpacing;
				carCamera.transform.position = new Vector3( horVal , carCamera.transform.position.y, carCamera.transform.position.z  );
			}
		}
		}
		
		
		//autospin and car color on touch
		if( menuState == MainMenuState.selectCar )
		{
			// Stats of the car on the nearest page, used by the tap handling below.
			CarStats carStat = Unlocks.GetCarStats(lastPage);
			
			if( Input.GetMouseButtonDown( 0 ) )
			{
				Ray ray = Camera.main.ScreenPointToRay( Input.mousePosition );
				RaycastHit hit;
				
				// A press that hits any collider within 100 units grabs the current page's car for
				// rotating.
				if( Physics.Raycast( ray, out hit, 100 ) )
				{
					carRotateTarget = MainMenuCarSpawner.SP.GetCarInstantiatedTrans( lastPage );
					
					lastTouchPos = beganTouchPos = Input.mousePosition;
				}
			}
			if( Input.GetMouseButtonUp( 0 ) )
			{
				// Counts as a tap only if the strip did not just move and the pointer moved less
				// than 40 pixels. An unlocked car gets the next colour; otherwise, if the player
				// cannot afford it and MayBuyCar returns an empty string, CreditsTransaction is
				// called with its cost.
				if( carRotateTarget != null && !HasJustScrolled() && Vector3.Distance( beganTouchPos, Input.mousePosition ) < 40 )
				{
					if( Input.mousePosition.x > Screen.width * newScreenDelayFeedbackTime )
					{
						if( Input.mousePosition.x < Screen.width*0.9f )
						{
							if( Unlocks.HasUnlockedCar( carStat ) )
							{
								MainMenuCarSpawner.SP.NextCarColor( lastPage );
								
								audio.PlayOneShot( paintSound );
								
								if( Tutorial.DoingTutorial() && Tutorial.state == TutorialState.CarMain )
									Tutorial.NextTut();
							}
							else if( !CanAffordCar( carStat ) && MayBuyCar( carStat ) == string.Empty )
							{
								CreditsTransaction( carStat.unlockCosts );
							}
						}
					}
				}
				
				//End!
				carRotateTarget = null;
			}
		}
	}
}
