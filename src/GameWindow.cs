/*
 * Runs a text racing-career adventure in a Windows Forms window. Typed commands and generated
 * buttons both go to Execute, which changes the shared Career object and prints narration to the
 * story box. Print appends text and calls RefreshStatus, which redraws the side panel's stats and
 * rebuilds the action buttons for the current location, so the buttons follow the latest state
 * after every printed message. Actions that take time call Day, which counts down hospital
 * recovery and restores a point of fitness. SAVE and LOAD write and read the whole Career object
 * as JSON in the user's local application data folder, and LOAD replaces the object outright.
 */
using System; using System.Drawing; using System.IO; using System.Linq; using System.Text.Json; using System.Windows.Forms;
namespace DorriRio;
sealed class GameWindow : Form {
    readonly Color orange = Color.FromArgb(255,145,30), dark = Color.FromArgb(19,22,29);
    readonly RichTextBox story = new(); readonly TextBox command = new(); readonly Label stats = new(), location = new();
    readonly PictureBox portrait = new(); readonly FlowLayoutPanel actions = new(); System.Media.SoundPlayer? sound;
    /// <summary>
    /// LOAD assigns a new Career object to this field, so code reads the field each time rather
    /// than keeping its own reference. One shared generator supplies both the race speed roll and
    /// the crash roll.
    /// </summary>
    Career c = new(); readonly Random rng = new();
    /// <summary>
    /// Recomputed on each access. SAVE creates the directory before writing, while LOAD only checks
    /// whether the file exists.
    /// </summary>
    string SavePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),"TorvaNix","career.json");
    public GameWindow() {
        Text="Jace's Race to McLaren — Offline Windows Edition"; Width=1130; Height=760; MinimumSize=new(900,620); BackColor=dark; ForeColor=Color.White;
        Font=new("Segoe UI",11); StartPosition=FormStartPosition.CenterScreen;
        // The icon and the portrait image are optional; if either file is missing next to the
        // executable, the window keeps its defaults.
        var icon=Path.Combine(AppContext.BaseDirectory,"Jace.ico"); if(File.Exists(icon)) Icon=new(icon);
        var title=new Label{Dock=DockStyle.Top,Height=78,Text="JACE'S RACE TO McLAREN\nOne Driver. One Dream. A Thousand Obstacles.",Font=new("Segoe UI",18,FontStyle.Bold),ForeColor=orange,TextAlign=ContentAlignment.MiddleCenter}; Controls.Add(title);
        var side=new Panel{Dock=DockStyle.Right,Width=295,Padding=new(14),BackColor=Color.FromArgb(29,33,42)}; Controls.Add(side);
        stats.Dock=DockStyle.Bottom;stats.Height=245;stats.Font=new("Consolas",10); stats.ForeColor=Color.White;side.Controls.Add(stats);
        portrait.Dock=DockStyle.Fill;portrait.SizeMode=PictureBoxSizeMode.Zoom;side.Controls.Add(portrait);
        var preview=Path.Combine(AppContext.BaseDirectory,"Jace_icon_preview.png"); if(File.Exists(preview)) portrait.Image=Image.FromFile(preview);

        var bottom=new Panel{Dock=DockStyle.Bottom,Height=142,Padding=new(10)}; Controls.Add(bottom);
        var inputRow=new Panel{Dock=DockStyle.Bottom,Height=43}; bottom.Controls.Add(inputRow);
        // The ENTER button and the Enter key both pass the box's text to Execute, which clears the
        // box itself.
        var go=Button("ENTER", ()=>Execute(command.Text)); go.Dock=DockStyle.Right;go.Width=110; inputRow.Controls.Add(go);
        command.Dock=DockStyle.Fill;command.BackColor=Color.FromArgb(39,43,52);command.ForeColor=Color.White;command.BorderStyle=BorderStyle.FixedSingle;command.Font=new("Consolas",13);
        // SuppressKeyPress keeps the text box from also handling the Enter key after the command
        // has run.
        inputRow.Controls.Add(command); command.KeyDown += (_,e)=>{ if(e.KeyCode==Keys.Enter){e.SuppressKeyPress=true;Execute(command.Text);} };
        // Bringing the flow panel to the front makes it dock last inside the bottom panel, so it
        // fills only the space the input row leaves.
        actions.Dock=DockStyle.Fill; actions.AutoScroll=true; actions.WrapContents=true; bottom.Controls.Add(actions); actions.BringToFront();

        location.Dock=DockStyle.Top;location.Height=35;location.ForeColor=orange;location.Font=new("Segoe UI",13,FontStyle.Bold);Controls.Add(location);
        story.Dock=DockStyle.Fill; story.ReadOnly=true; story.BackColor=dark; story.ForeColor=Color.FromArgb(235,237,241); story.BorderStyle=BorderStyle.None; story.Font=new("Consolas",11); story.ScrollBars=RichTextBoxScrollBars.Vertical; story.DetectUrls=false;
        Controls.Add(story); story.BringToFront();
        var content=new TableLayoutPanel { Dock=DockStyle.Fill, ColumnCount=1, RowCount=4, Margin=Padding.Empty, Padding=Padding.Empty, BackColor=dark };
        content.ColumnStyles.Add(new ColumnStyle(SizeType.Percent,100));
        content.RowStyles.Add(new RowStyle(SizeType.Absolute,110));
        content.RowStyles.Add(new RowStyle(SizeType.Absolute,38));
        content.RowStyles.Add(new RowStyle(SizeType.Percent,100));
        content.RowStyles.Add(new RowStyle(SizeType.Absolute,154));
        // Controls are first docked directly to the form, then moved into a single-column table.
        // The rows are title 110px, location 38px, story filling the remainder, and input area
        // 154px. Bringing the table to the front docks it last, so it fills only what the
        // right-hand panel leaves.
        Controls.Remove(title); Controls.Remove(location); Controls.Remove(story); Controls.Remove(bottom);
        // Inside the table each control fills its cell instead of docking against a form edge.
        title.Dock=DockStyle.Fill; title.AutoEllipsis=false; title.Font=new("Segoe UI",17,FontStyle.Bold); title.Padding=new(8,8,8,8);
        location.Dock=DockStyle.Fill; location.Padding=new(12,4,0,0);
        story.Dock=DockStyle.Fill; story.Margin=new(10,4,10,4);
        bottom.Dock=DockStyle.Fill;
        content.Controls.Add(title,0,0); content.Controls.Add(location,0,1); content.Controls.Add(story,0,2); content.Controls.Add(bottom,0,3);
        Controls.Add(content); content.BringToFront();
        // Sound and the intro wait for Shown so they start once the window is visible. The sound
        // player is disposed when the form closes.
        Shown+=(_,__)=>{PlayEngine();Intro();}; FormClosed += (_,__)=>sound?.Dispose();
    }
    /// <summary>
    /// Every button gets the same look and runs the given action on click. Callers set the width
    /// themselves.
    /// </summary>
    Button Button(string text, Action action){var b=new Button{Text=text,Width=110,Height=35,FlatStyle=FlatStyle.Flat,BackColor=orange,ForeColor=Color.Black,Font=new("Segoe UI",9,FontStyle.Bold)};b.Click+=(_,__)=>action();return b;}
    /// <summary>
    /// Every message passes through here, so the status panel and buttons are rebuilt after each
    /// printed message, not only at the end of a command.
    /// </summary>
    void Print(string s){story.AppendText(s+"\n\n");story.SelectionStart=story.TextLength;story.ScrollToCaret();RefreshStatus();}
    void Intro(){story.Clear();Print("THE GARAGE — DAY ONE\n\nThe garage smells of gasoline and warm engine oil. Above the workbench hangs a photograph of a papaya-orange Formula 1 car.\n\nJace picks up his helmet. 'One day. I'm going to drive one of those.'\n\nBut first he needs to turn his worn-out race car into a winning machine.\n\nType HELP for commands. You can also use the buttons below.");}
    /// <summary>
    /// Any previous player is stopped and disposed before a new one starts, so repeated ENGINE
    /// commands don't overlap. Errors are swallowed so a sound problem does not interrupt the game.
    /// </summary>
    void PlayEngine(){try{var p=Path.Combine(AppContext.BaseDirectory,"assets","engine_start.wav"); if(File.Exists(p)){sound?.Stop(); sound?.Dispose(); sound=new(p); sound.Play();}}catch{}}
    /// <summary>
    /// The old buttons are snapshotted with ToArray before disposal, because disposing a control
    /// removes it from its parent's collection while the loop walks it.
    /// </summary>
    void RefreshStatus(){location.Text="  "+c.Location.ToUpperInvariant();stats.Text=$"DAY {c.Day}\n\nCash         ${c.Money:N0}\nSkill        {c.Skill}/100\nFitness      {c.Fitness}/100\nReputation   {c.Reputation}/100\nCar          {c.Car}/100\nRaces        {c.Races}\nTrophies     {c.Trophies}\nTraining     {c.Trainings}\nSponsor      {(c.Sponsor?"Signed":"None")}\nScout        {(c.Scout?"Met":"Not met")}\nInvitation   {(c.Invitation?"Received":"Not yet")}";foreach(var old in actions.Controls.Cast<Control>().ToArray())old.Dispose();
        // While hospitalised, only WAIT is offered alongside the general commands, whatever the
        // location. A location not listed here gets only the general commands.
        var basic=new[]{"LOOK","STATUS","HELP","SAVE","LOAD","ENGINE"};var specific=c.Hospital?new[]{"WAIT"}:c.Location switch{"Garage"=>new[]{"E","N","W","REST"},"Workshop"=>new[]{"WORK","REPAIR","UPGRADE","W"},"Gym"=>new[]{"TRAIN","REST","S"},"Circuit"=>new[]{"RACE","E","W"},"Paddock"=>new[]{"TALK TO SCOUT","INVITATION","AUDITION","E","N"},"Sponsor Office"=>new[]{"SPONSOR","S"},_=>System.Array.Empty<string>()};
        // Each button's closure runs its own label as the command. Labels longer than 10
        // characters, such as TALK TO SCOUT, get wider buttons.
        foreach(var label in specific.Concat(basic)){var b=Button(label,()=>Execute(label));b.Width=label.Length>10?140:95;actions.Controls.Add(b);}    }

    /// <summary>
    /// Called once per time-consuming action. Example: in hospital with Recovery 1, the count drops
    /// to 0, fitness is set to 45 on discharge, and the next line raises it to 46 on the same day.
    /// </summary>
    void Day(){c.Day++;
        if(c.Hospital){c.Recovery--;if(c.Recovery<=0){c.Hospital=false;c.Fitness=45;Print("The doctors finally clear Jace for discharge. His fitness is low; training and rest will help.");}}
        if(!c.Hospital&&c.Fitness<100)c.Fitness++;
    }

    /// <summary>
    /// Order matters. ENGINE, HELP, SAVE, LOAD, STATUS, TROPHIES, LOOK and WAIT are matched first
    /// and return early. Every command after the hospital guard is refused during recovery.
    /// </summary>
    void Execute(string raw){
        command.Clear();
        // The input is trimmed and upper-cased, so " race " and "Race" both match RACE. Blank
        // input prints nothing.
        string cmd=raw.Trim().ToUpperInvariant(); if(cmd.Length==0)return;Print("> "+cmd);
        if(cmd=="ENGINE"){PlayEngine();return;}
        if(cmd=="HELP"||cmd=="COMMANDS"){Print("Explore with N, S, E, W and LOOK. At the workshop: WORK, REPAIR, UPGRADE. At the gym: TRAIN, REST. At the circuit: RACE. At the sponsor office: SPONSOR. At the paddock: TALK TO SCOUT, INVITATION, AUDITION. Anywhere: STATUS, TROPHIES, SAVE, LOAD, HELP.\n\nRacing costs $200; training $150; repairs $400; upgrades $1,200. Build skill, trophies, reputation and fitness to earn an evaluation.");return;}
        // Any I/O or serialization error is reported in the story instead of being thrown.
        if(cmd=="SAVE"){try{Directory.CreateDirectory(Path.GetDirectoryName(SavePath)!);File.WriteAllText(SavePath,JsonSerializer.Serialize(c));Print("Career saved successfully.");}catch(Exception ex){Print("Save failed: "+ex.Message);}return;}
        // If the file contains JSON null, deserialization returns null, so a fresh Career is used
        // instead. Look then describes the loaded location.
        if(cmd=="LOAD"){try{if(!File.Exists(SavePath)){Print("No saved career found.");return;}c=JsonSerializer.Deserialize<Career>(File.ReadAllText(SavePath))??new();Print("Career loaded.");Look();}catch(Exception ex){Print("Load failed: "+ex.Message);}return;}
        if(cmd=="STATUS"||cmd=="STATS"||cmd=="CAREER"||cmd=="PROGRESS"){Print($"DAY {c.Day}: ${c.Money}, skill {c.Skill}, fitness {c.Fitness}, reputation {c.Reputation}, car {c.Car}, trophies {c.Trophies}, races {c.Races}.");return;}
        if(cmd=="TROPHIES"||cmd=="AWARDS"){Print($"Jace has earned {c.Trophies} podium trophies. Every one represents hard work.");return;}
        if(cmd=="LOOK"||cmd=="L"){Look();return;}
        // WAIT is handled before the hospital guard so it stays usable while hospitalised. After
        // discharge, that same WAIT moves Jace from Hospital back to Garage. Elsewhere WAIT just
        // advances the day.
        if(cmd=="WAIT"){Day();if(c.Hospital)Print($"Another hospital day passes. {c.Recovery} days remain.");else if(c.Location=="Hospital"){c.Location="Garage";Print("Jace returns home to the garage. The comeback begins.");}else Print("A day passes. Jace studies his racing notes.");return;}
        if(c.Hospital){Print("Jace is recovering in the hospital. Type WAIT to advance recovery.");return;}
        // Only the first letter picks the direction, so NORTH and N behave the same. From the
        // Garage hub, the Workshop is east, the Gym north and the Circuit west. The Paddock lies
        // west of the Circuit and the Sponsor Office north of the Paddock, and each room exits
        // back the opposite way. Moving costs no day.
        if(cmd is "NORTH"or"N"or"SOUTH"or"S"or"EAST"or"E"or"WEST"or"W"){string dir=cmd[0].ToString();string? target=c.Location switch{"Garage"=>dir=="E"?"Workshop":dir=="N"?"Gym":dir=="W"?"Circuit":null,"Workshop"=>dir=="W"?"Garage":null,"Gym"=>dir=="S"?"Garage":null,"Circuit"=>dir=="E"?"Garage":dir=="W"?"Paddock":null,"Paddock"=>dir=="E"?"Circuit":dir=="N"?"Sponsor Office":null,"Sponsor Office"=>dir=="S"?"Paddock":null,_=>null};if(target==null){Print("You cannot travel that way from here.");return;}c.Location=target;Look();return;}
        // At prints the reason when the location is wrong, and the branch then returns before the
        // final refresh. The successful commands in this chain call Day, except SPONSOR, TALK TO
        // SCOUT, INVITATION and AUDITION.
        if(cmd is "WORK" or "TAKE JOB"){if(!At("Workshop")) return;c.Money+=350;Day();Print("Jace rebuilds a customer's engine and earns $350.");}
        else if(cmd is "REPAIR" or "FIX CAR"){if(!At("Workshop")) return;if(c.Money<400){Print("Repairs require $400.");return;}if(c.Car>=100){Print("The car is already in perfect condition.");return;}c.Money-=400;c.Car=Math.Min(100,c.Car+40);Day();Print($"The repaired engine roars to life. Car condition: {c.Car}/100.");}
        else if(cmd is "UPGRADE" or "BUILD CAR"){if(!At("Workshop")) return;if(c.Money<1200){Print("Upgrades require $1,200.");return;}if(c.Car>=100){Print("The car is already at its best for this stage.");return;}c.Money-=1200;c.Car=Math.Min(100,c.Car+65);c.Reputation=Math.Min(100,c.Reputation+2);Day();Print("Jace installs improved brakes, suspension and engine parts.");}
        else if(cmd is "TRAIN" or "PRACTICE"){if(!At("Gym")) return;if(c.Money<150||c.Fitness<25){Print("Training requires $150 and fitness of at least 25.");return;}c.Money-=150;c.Skill=Math.Min(100,c.Skill+8);c.Fitness-=8;c.Trainings++;Day();Print($"Reaction drills and simulator laps improve skill to {c.Skill}.");}
        else if(cmd is "REST" or "SLEEP"){if(c.Location!="Garage" && c.Location!="Gym"){Print("Rest at home or at the gym.");return;}c.Fitness=Math.Min(100,c.Fitness+22);Day();Print($"Jace recovers. Fitness is now {c.Fitness}.");}
        else if(cmd is "RACE" or "COMPETE"){Race();}
        else if(cmd is "SPONSOR"){if(!At("Sponsor Office"))return;if(c.Sponsor){Print("You already have a sponsor.");return;}if(c.Reputation<25){Print("Sponsors want a reputation of at least 25.");return;}c.Sponsor=true;c.Money+=3000;Print("A local engineering company signs Jace and provides $3,000!");}
        else if(cmd is "TALK TO SCOUT" or "MEET SCOUT"){if(!At("Paddock"))return;if(c.Scout){Print("The scout knows Jace. Keep winning and ask for an invitation.");return;}if(c.Trophies<2||c.Reputation<35){Print("The scout wants at least two podium trophies and a reputation of 35.");return;}c.Scout=true;Print("The scout shakes Jace's hand. 'Keep delivering results. I'll make a call.'");}
        else if(cmd is "ASK FOR INVITATION" or "INVITATION"){if(!At("Paddock"))return;if(!c.Scout||c.Reputation<60||c.Skill<65){Print("The invitation requires meeting the scout, reputation 60 and skill 65.");return;}c.Invitation=true;Print("An invitation arrives for a fictional McLaren-linked driver evaluation! Type AUDITION when ready.");}
        else if(cmd is "AUDITION" or "TRYOUT" or "EVALUATION")Audition();
        else Print("Jace isn't sure what to do. Type HELP for commands.");
        RefreshStatus();
    }
    /// <summary>
    /// Returns whether the driver is at the named place. When the driver is elsewhere, it prints a
    /// hint first, so callers only need to return.
    /// </summary>
    bool At(string place){if(c.Location==place)return true;Print("You need to visit the "+place+" first.");return false;}
    /// <summary>
    /// Any location not listed falls through to the final simulator description.
    /// </summary>
    void Look(){Print(c.Location switch{"Garage"=>"The battered race car sits beneath a McLaren photograph. Workshop EAST, gym NORTH, circuit WEST.","Workshop"=>"Tools cover every surface. WORK, REPAIR or UPGRADE here. Garage WEST.","Gym"=>"Simulators and exercise equipment fill the room. TRAIN or REST. Garage SOUTH.","Circuit"=>"Engines roar at the local circuit. RACE here. Garage EAST, paddock WEST.","Paddock"=>"Drivers and engineers mingle. A talent scout watches the circuit. TALK TO SCOUT, INVITATION, AUDITION. Circuit EAST, sponsor office NORTH.","Sponsor Office"=>"Sponsors study racing records. SPONSOR to pitch. Paddock SOUTH.","Hospital"=>"A hospital monitor beeps softly. WAIT to recover.",_=>"An immaculate racing simulator awaits the evaluation."});}
    /// <summary>
    /// Entry needs car 45, fitness 35 and $200. Speed is skill plus a third of car and a fifth of
    /// fitness, using integer division, plus a roll of 1–45. Example: skill 40, car 60 and fitness
    /// 80 give 40+20+16=76, so speed is 77–121; a podium needs a roll above 24, and victory is out
    /// of reach. Wear and the day pass are applied before the outcome is decided.
    /// </summary>
    void Race(){if(!At("Circuit"))return;if(c.Complete){Print("The career evaluation has already concluded.");return;}if(c.Car<45||c.Fitness<35||c.Money<200){Print("You need car condition 45, fitness 35 and $200 to race.");return;}c.Money-=200;c.Races++;int speed=c.Skill+c.Car/3+c.Fitness/5+rng.Next(1,46);int crash=rng.Next(1,101);c.Car=Math.Max(0,c.Car-12);c.Fitness=Math.Max(0,c.Fitness-9);Day();Print("The lights go out! Jace attacks the first corner, battling wheel to wheel.");
        // A crash roll of 1–12 out of 1–100, a 12% chance, overrides the speed result. The entry
        // fee stays spent and the race still counts. Recovery 5 means the fifth WAIT discharges
        // the driver, and the following WAIT moves him back to the Garage.
        if(crash<13){c.Hospital=true;c.Recovery=5;c.Fitness=12;c.Car=10;c.Reputation=Math.Max(0,c.Reputation-3);c.Location="Hospital";Print("CRASH! The car slams into the barriers. Jace wakes in a hospital bed. Five days of recovery await. Type WAIT.");return;}
        // Thresholds are checked from highest down, so speed 126 wins, 101–125 is a podium, 76–100
        // earns $300, and anything lower gives one reputation point. Reputation is capped at 100.
        if(speed>125){c.Trophies++;c.Money+=1800;c.Reputation=Math.Min(100,c.Reputation+18);Print("VICTORY! A trophy and $1,800 prize money!");}
        else if(speed>100){c.Trophies++;c.Money+=900;c.Reputation=Math.Min(100,c.Reputation+10);Print("PODIUM! Jace earns a trophy and $900.");}
        else if(speed>75){c.Money+=300;c.Reputation=Math.Min(100,c.Reputation+4);Print("A hard-fought finish earns $300.");}
        else{c.Reputation=Math.Min(100,c.Reputation+1);Print("No prize today. The car needs attention.");}
    }
    /// <summary>
    /// Checks run in this order: location, then the invitation and fitness 60, then completion. A
    /// finished career therefore still needs those earlier conditions to reach the completed
    /// message. Success sets Complete, which also blocks further races.
    /// </summary>
    void Audition(){if(!At("Paddock"))return;if(!c.Invitation||c.Fitness<60){Print("You need an invitation and fitness of at least 60.");return;}if(c.Complete){Print("Your career evaluation is already complete.");return;}Print("Jace enters the professional simulator. Every braking point and steering correction is scrutinized.");if(c.Skill>=80&&c.Reputation>=75&&c.Trophies>=4){c.Complete=true;Print("THE DREAM COMES TRUE! Jace earns a fictional development-driver opportunity connected to his McLaren dream. CONGRATULATIONS — YOU WIN!");MessageBox.Show(this,"JACE'S DREAM BEGINS!\n\nYou have completed the career adventure.","Victory!",MessageBoxButtons.OK,MessageBoxIcon.Information);}else Print("The engineers want at least 80 skill, 75 reputation and four trophies. Jace vows to return stronger.");}
}
