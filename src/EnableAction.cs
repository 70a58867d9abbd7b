/// <summary>
/// Действия, запрещаемые в новом туториале.
/// </summary>
public enum EnableAction 
{
    /// <summary>
    /// Карта.
    /// </summary>
    MAP_SCROLL,
    /// <summary>
    /// Зум.
    /// </summary>
    MAP_ZOOM,
    /// <summary>
    /// Круглое меню.
    /// </summary>
    CONTROL,
    /// <summary>
    /// Настройки.
    /// </summary>
    SETTINGS_OPEN,    
    /// <summary>
    /// LevelUp.
    /// </summary>
    LEVELUP_HIDE,
    
    /// <summary>
    /// Ok в обучалке.
    /// </summary>
    TRANING_OK,
    /// <summary>
    /// Завершение анимации целеуказания меню.
    /// </summary>
    CAM_AT_PLACE,
    /// <summary>
    /// Показ комикса.
    /// </summary>
    TO_SHOW_COMIX,
    /// <summary>
    /// Разрешение на слежку в обучалке.
    /// </summary>
    TO_TRAIN_FOLLOW,
    /// <summary>
    /// Разрешение на остановку слежки.
    /// </summary>
    TO_TRAIN_STOP,
    /// <summary>
    /// Разрешение на увод камеры.
    /// </summary>
    TO_TRAIN_DEP,
    /// <summary>
    /// Закрыть новости.
    /// </summary>
    NAW_CLOSE,
    
    /// <summary>
    /// Работа с магазином построек.
    /// </summary>
    NA_BUY,    
    /// <summary>
    /// Открыть магаз
    /// </summary>
    SHOP_OPEN,                      
    /// <summary>
    /// Покупать новые сооружения в магазе
    /// </summary>
    SHOP_BUY,    
    /// <summary>
    /// Удалять новые сооружения в магазе
    /// </summary>
    SHOP_REMOVE,
    /// <summary>
    /// Переключать вкладки в магазе
    /// </summary>
    SHOP_PAGE_SWITCH,

    /// <summary>
    /// Открывать склад
    /// </summary>
    STORE_OPEN,            
    /// <summary>
    /// Открывать банк
    /// </summary>
    BANK_OPEN,
    /// <summary>
    /// Открывать задания моба
    /// </summary>
    MOB_QUEST_OPEN,                
    /// <summary>
    /// Закрывать задания моба
    /// </summary>
    MOB_QUEST_CLOSE,                 
    /// <summary>
    /// Разрешить мобу переместится
    /// </summary>
    MOB_CAN_MOVE,   
    /// <summary>
    /// Разрешить мобу продавать
    /// </summary>
    MOB_SALE,                       
    /// <summary>
    /// Разрешить мобу следовать за камерой
    /// </summary>
    MOB_FOLLOW,   
    /// <summary>
    /// Разрешить мобу подойти
    /// </summary>
    MOB_COME,   
    /// <summary>
    /// Разрешить спрашивать у моба задания
    /// </summary>
    MOB_CAN_ASK,  

    /// <summary>
    /// Закрывать заказы машины
    /// </summary>
    CAR_DESK_CLOSE,                 
    /// <summary>
    /// Удалять заказы машины
    /// </summary>
    CAR_DESK_DELETE,       
    /// <summary>
    /// Открывать заказы машины
    /// </summary>
    CAR_DESK_OPEN,                  
    /// <summary>
    /// Переключать вкладки в заказах машины
    /// </summary>
    CAR_DESK_SWITCH,       
    /// <summary>
    /// Отпустить машину
    /// </summary>
    CAR_SEND,  
    /// <summary>
    /// Загружать машину
    /// </summary>
    CAR_CLICK,                      
    /// <summary>
    /// Разрешить машине следовать за камерой
    /// </summary>
    CAR_FOLLOW,     
    /// <summary>
    /// Разрешить машине подойти к причалу
    /// </summary>
    CAR_COME,                       

    /// <summary>
    /// Открывать окно земли
    /// </summary>
    TERRAIN_OPEN,
    /// <summary>
    /// Открывать окно рейтинга
    /// </summary>
    RATE_OPEN,
    /// <summary>
    /// Открывать окно друзей
    /// </summary>
    FRIENDS_OPEN,
    /// <summary>    
    /// Закрывать окно друзей
    /// </summary>
    FRIENDS_CLOSE,      
    /// <summary>
    /// Разрешить посещение у друзей
    /// </summary>
    FRIEND_VISIT,
    /// <summary>
    /// Разрешить посылать подарки
    /// </summary>
    FRIEND_SEND_GIFT,      
    /// <summary>
    /// Each entry takes its value from its position, so inserting one above here shifts every later
    /// value, and any number kept as an int would then name a different action.
    /// </summary>
    FRIENDS_INIT,
    FRIENDS_GO_HOME,      

    /// <summary>
    /// Проверить квесты?
    /// </summary>
    QUEST_CHECK,    
    /// <summary>
    /// Открыть квесты
    /// </summary>
    QUEST_OPEN,

    /// <summary>
    /// Собрать нектар
    /// </summary>
    HIDDEN_GEN,                     
    /// <summary>
    /// Помочь цветку
    /// </summary>
    HIDDEN_HELP,                    
    /// <summary>
    /// Полить цветок
    /// </summary>
    HIDDEN_HIT,

    /// <summary>
    /// Открывать апгрейд фабрики
    /// </summary>
    FACTORY_UP,                     
    /// <summary>
    /// Стоимость буста
    /// </summary>
    COST_BOOST_PRICE,               
    /// <summary>
    /// Добавлять заказ фабрики
    /// </summary>
    FACTORY_ADD,                   
    /// <summary>
    /// Улучшать фабрику
    /// </summary>
    FACTORY_UPGRADE,                

    /// <summary>
    /// Посадить семя на энтити
    /// </summary>
    ENTITY_PLANT,                    
    /// <summary>
    /// Собрать урожай с энтити
    /// </summary>
    ENTITY_HARVEST,                 
    /// <summary>
    /// Можно ли высаживать культуру
    /// </summary>
    ENTITY_GET_TARGET,               
    /// <summary>
    /// Может ли декор встать в док 
    /// </summary>
    ENTITY_PLACED_DOCK,              
    /// <summary>
    /// Может ли декор встать на контент (если это челл)
    /// </summary>
    ENTITY_PLACED_BUILD,            
    /// <summary>
    /// Остановить таймер
    /// </summary>
    ENTITY_TIMER_END,
    /// <summary>
    /// Применить буст на целевой энтити
    /// </summary>
    ENTITY_BOOST,
    /// <summary>
    /// выложить декор из дока
    /// </summary>
    ENTITY_DROP,
    /// <summary>
    /// Уйти из режима перемещения обратно на пикер
    /// </summary>
    ENTITY_DROP_TABLE,
    /// <summary>
    /// Показать семена на келл-меню
    /// </summary>
    ENTITY_SEED_SHOW,
    /// <summary>
    /// Показать таймер.
    /// </summary>
    ENTITY_TIMER_SHOW,
    /// <summary>
    /// Можно ли указанному енити переместить
    /// </summary>
    ENTITY_MOVE,
    /// <summary>
    /// Вывести кнопку карточку перемещения для указанного доком энтити. 
    /// </summary>
    ENTITY_MOVE_FAIL,

    REPAIR_CLOSE,        
    TOWNSHOP_CLOSE,       
    TOWNSHOP_SELL,          
    TOWNSHOP_ADD,           
    TOWNSHOP_PM,            
    TOWNSHOP_REPAIR,
    TOWNSHOP_ADDWORKER,
    /// <summary>    
    /// Показать подсказку
    /// </summary>
    TOWNSHOP_REP_SHOW,
    /// <summary>
    /// Показать секцию
    /// </summary>
    TOWNSHOP_SHOW,
    /// <summary>
    /// Скрыть секцию
    /// </summary>
    TOWNSHOP_HIDE,
    TOWNSHOP_BUY,

    /// <summary>
    /// Нажать на корабль
    /// </summary>
    WHARF_CLICK,

    TAPJOY_SHOW,

    /// <summary>
    /// Проверить, можно ли скрыть кнопку выхода
    /// </summary>
    MENU_LEAVE_ACTIVE,

    /// <summary>
    /// Управляет кнопкой выхода.
    /// Если нет действия в очереди кнопка пашет. 
    /// иначе  - не пашет.
    /// </summary>
    MENU_LEAVE_EMPTY

}
