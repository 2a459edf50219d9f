using NordeBex.Properties;
using System.Windows.Forms;



namespace NordeBex
{
     /// <summary>
     /// Zero and positive values report success or status, and negative values are errors grouped
     /// by range: device -1..-9, communication -11..-14, wavelength -21..-22.
     /// </summary>
     enum Polymsg
    {
        MSG_NO_ERROR = 0,				// 일반 명령 성공
        MSG_DEVICE_SEARCHING = 1,		// 검색 명령 시작
        MSG_CONNCTION_OK = 2,			// 연결 명령 성공
        MSG_SET_WAVE_OK = 3,			// 파장 설정 명령 성공
        MSG_DEVICE_INIT = 4,			// 초기화 명령 성공
        MSG_DEVICE_BUSY = 5,			// Busy
        MSG_DEVICE_READY = 6,			// Ready
        /// <summary>
        /// Value 10 leaves a gap after 6 so new status codes can go in between.
        /// </summary>
        MSG_DEVICE_CLOSE_PORT = 10,				// 연결 해제

        ERR_DEVICE_NOT_FOUND = -1,		// 연결된 장비가 없음 
        ERR_DEVICE_FILE_NOT_FOUND = -2,	// 장비 Driver 파일이 없음
        ERR_DEVICE_FILE_ERROR = -3,		// 장비 Driver 설치 오류
        ERR_DEVICE_NOT_READY = -4,		// 장비가 준비 되지 않음 
        ERR_DEVICE = -5,				// 장비 기타 오류 
        ERR_DEVICE_ERROR_MODEL_NO = -6,	// 장비의 Model 이 달라서 이하여 실패  
        ERR_DEVICE_ERROR_SERIAL_NO = -7, // 장비의 S/N 이 달라서 이하여 실패 , DeviceSettupp 재실행
        ERR_DEVICE_ERROR_WAVE_RANGE = -8, // 동작가능 파장 거리 외 파장에서 동작
        ERR_DEVICE_NOTCONNECTED = -9, // 장비와 연결이 되지 않음

        ERR_COMM_CONN_ERROR = -11,		// 통신 Port 연결 오류
        ERR_COMM_CONN_LOST = -12,		// 통신 Port 연결 끊김
        ERR_COMM_TIMEOUT = -13,			// 통신 Time out
        ERR_COMM_ERROR = -14,			// 통신 기타 오류
        
        ERR_NOT_FOUND_WAVE = -21,		// 설정 파일에 파장이 없음
        ERR_SET_WAVE_ERROR = -22,		// 파장 설정 명령 실패

    }

}
