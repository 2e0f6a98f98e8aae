#!/usr/bin/python3
"""Stand-in for the vehicles' devices and their server, which can't be had here.

Subscribes to the MQTT broker the site publishes commands to ("<box id>/FRQ1", "<box id>/RAG1",
...) and, for each command addressed to a box, stores the device's reply as the device's server
does: a row of BoxMessagesIn for that box (at its last known position), which the page's
RVLF_SP_GetUpdatePosition reads. A command whose topic names no box (such as "STA1") gets no reply.

usage: device.py [--broker 127.0.0.1:1883] [--db fleet] [--db-host 127.0.0.1] [--delay 1]
"""
import argparse
import time

import paho.mqtt.client as mqtt
import pymysql

parser = argparse.ArgumentParser()
parser.add_argument("--broker", default="127.0.0.1:1883")
parser.add_argument("--db", default="fleet")
parser.add_argument("--db-host", default="127.0.0.1")
parser.add_argument("--delay", type=float, default=1.0, help="seconds the device takes to answer")
args = parser.parse_args()

db = pymysql.connect(host=args.db_host, user="fleet", password="fleet", database=args.db, autocommit=True)


def on_connect(client, userdata, flags, rc):
    client.subscribe("+/+", qos=1)
    print("device stand-in subscribed on", args.broker, flush=True)


def on_message(client, userdata, message):
    box, command = message.topic.split("/", 1)
    if not box.isdigit():
        return
    payload = message.payload.decode("utf-8", "replace")
    time.sleep(args.delay)
    db.ping(reconnect=True)
    with db.cursor() as cursor:
        cursor.execute(
            "INSERT INTO BoxMessagesIn (BoxId, Latitude, Longitude, ValidGps, MessageText, DateTimeReceived, IsRead) "
            "SELECT v.BoxId, p.Latitude, p.Longitude, 1, %s, NOW(), 0 FROM Vehicles v "
            "LEFT JOIN Positions p ON p.PositionId = (SELECT MAX(p2.PositionId) FROM Positions p2 WHERE p2.BoxId = v.BoxId) "
            "WHERE v.BoxId = %s",
            ("ACK " + command + " " + payload, int(box)))
        stored = cursor.rowcount
    print("box %s %s %r -> %s" % (box, command, payload, "reply stored" if stored else "no such box"), flush=True)


host, port = args.broker.rsplit(":", 1)
client = mqtt.Client()
client.on_connect = on_connect
client.on_message = on_message
for attempt in range(30):  # the broker may still be starting
    try:
        client.connect(host, int(port))
        break
    except OSError:
        time.sleep(1)
client.loop_forever()
