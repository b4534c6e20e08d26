using System;

namespace DataAccess
{
    public class Badge
    {
        public Badge()
        {
            
        }

        public static int GetBadgeCount(BadgeType badgeType,long entityNumber,String entityType)
        {
            int count = 0;
            if( badgeType == BadgeType.Feed  )
                count =  DataAccess.SolnozaRepository.GetFeedUnReadCount(entityNumber, entityType);
            return count;
        }
    }
}
