/// <summary>
/// Default English UI text, one public static string field per message. The field name serves as
/// the lookup key. Navigation turns a field into its key with Localize.GetMemberName(() =&gt;
/// Messages.exit), which gives "exit". It then passes that key to GetTextValue, so the text shown
/// comes from the language file's line for that key, not from these values. SaveDefaultLanguage
/// uses reflection to write every field as a "name,value" row. Values with commas survive
/// reloading, because ChangeLanguage splits each line only at its first comma. A new field needs a
/// matching line in each language file, or GetTextValue returns an empty string.
/// </summary>
public class Messages
{
    public static string
        avg = "AVERAGE",
        access_permission = "Access Permission",
        accept = "ACCEPT",
        best_score = "BEST SCORE",
        best = "BEST",
        cancel = "CANCEL",
        congratulation = "CONGRATULATION!",
        currency = "Ruby",
        challenge = "CHALLENGE",
        connect = "CONNECT",
        download_this_amazing_game = "#StairWay is so much FUN!!!Download this amazing game! https://game-download.example/get",
        enjoying_the_game = "Enjoying the game? If you have a minute, please leave us a review!",
        exit = "EXIT",
        game_over = "GAME OVER",
        game_played = "GAME PLAYED",
        if_you_like_this_game = "If you like the game, would you please leave a review?",
        invite_your_friends = "INVITE",
        just_managed_a_score = "Just managed a score in #stairway of 100! Download the game at https://game-download.example/get",
        language = "LANGUAGE",
        like = "LIKE",
        more_games = "MORE GAMES",
        mode = "MODE",
        no = "NO",
        new_hs = "NEW",
        new_record = "NEW RECORD!",
        needs_read_write = "Stairway needs read and write permission to include screenshot in your share message.",
        oops = "OOPS!",
        ok = "OK",
        paused = "PAUSED",
        purchase = "PURCHASE",
        quit_game = "QUIT THE GAME?",
        quest_complete = "QUEST COMPLETE!",
        rate = "RATE", 
        resume = "RESUME",
        resume_game = "RESUME GAME?",
        removed_all_ad = "Removed all ADS!!",
        restored_all_items = "Restored all items!",
        shared_title = "#StairWay",
        successfully_purchased = "Successfully Purchased",
        score = "SCORE",                                   
        stats = "STATS",
        settings = "SETTINGS",
        send_gift = "SEND GIFT",
        share = "SHARE",
        share_anyway = "SHARE ANYWAY",
        tap = "TAP",
        total_score = "TOTAL SCORE",
        time_spent = "TIME SPENT",
        tutorial = "TUTORIAL",
        there_was_a_problem_connection_to_the_network = "There was a problem connecting to the network! Try again.",
        there_was_a_problem_during_purchase = "There was a problem during purchase! Please try again.",
        there_was_a_problem_during_restore_purchase = "There was a problem during restore purchase! Please try again.",
        these_rubies_are = "These rubies are yours!",
        tap_to_play = "TAP TO PLAY",
        tap_to_start = "TAP TO START",
        video_stopped_by_user = "Video cancelled - No bonus life acquired",
        video_stopped_by_user_in_incentive_bonus = "Video cancelled - No stars acquired!",
        wow_panda = "Great score! Let your buddies know about it by sharing now!",
        yes = "YES",
        you = "YOU";
        
}
