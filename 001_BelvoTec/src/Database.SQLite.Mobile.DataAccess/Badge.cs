/*
 * Only BadgeType.Feed looks up a count, which is the repository's unread feed count for the given
 * entity; every other badge type returns zero.
 */
using System;
using BelvoTec;

namespace Database.SQLite.Mobile.DataAccess
{
    public class Badge
    {
        public Badge()
        {
            
        }

        public static int GetBadgeCount(BadgeType badgeType,string entityNumber,String entityType)
        {
            int count = 0;
            if( badgeType == BadgeType.Feed  )
                count =  DataAccess.SolnozaRepository.GetFeedUnReadCount(entityNumber, entityType);
            return count;
        }
    }
}
